// Stand-in for the Prime31 CharacterController2D: move casts rays from the edges of the box collider
// (Physics2D.Raycast with platformMask) along the movement, stops at what it hits and reports each
// hit; it is grounded when a downward ray hits. Its trigger messages raise the trigger events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	[RequireComponent(typeof(BoxCollider2D), typeof(Rigidbody2D))]
	public class CharacterController2D : MonoBehaviour
	{
		const int RAYS = 3;

		public int platformMask;
		public float skinWidth = 0.01f;
		public Vector3 velocity;
		public bool isGrounded { get; private set; }

		public event Action<RaycastHit2D> onControllerCollidedEvent;
		public event Action<Collider2D> onTriggerEnterEvent;
		public event Action<Collider2D> onTriggerStayEvent;
		public event Action<Collider2D> onTriggerExitEvent;

		Vector2 groundNormal = Vector2.up;
		readonly List<RaycastHit2D> hits = new List<RaycastHit2D>();

		void Awake()
		{
			GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		}

		/// <summary>Walking into ground that rises against the movement.</summary>
		public bool isUpSlope()
		{
			return isGrounded && groundNormal.x * velocity.x < 0f;
		}

		/// <summary>Moving up along such ground.</summary>
		public bool isGoingUpSlope()
		{
			return isUpSlope() && velocity.y > 0f;
		}

		/// <summary>Box colliders have no slopes, so isSlopJump changes nothing here.</summary>
		public void move(Vector3 deltaMovement, bool isSlopJump)
		{
			Bounds b = GetComponent<BoxCollider2D>().bounds;
			float minX = b.min.x + skinWidth, maxX = b.max.x - skinWidth;
			float minY = b.min.y + skinWidth, maxY = b.max.y - skinWidth;
			hits.Clear();
			isGrounded = false;

			if (deltaMovement.x != 0f)
			{
				float sign = Math.Sign(deltaMovement.x);
				float reach = Math.Abs(deltaMovement.x) + skinWidth;
				for (int i = 0; i < RAYS; i++)
				{
					var origin = new Vector2(sign > 0f ? maxX : minX, minY + (maxY - minY) * i / (RAYS - 1));
					RaycastHit2D hit = Physics2D.Raycast(origin, new Vector2(sign, 0f), reach, platformMask);
					if (hit)
					{
						reach = hit.distance;
						deltaMovement.x = sign * Math.Max(0f, hit.distance - skinWidth);
						hits.Add(hit);
					}
				}
			}

			if (deltaMovement.y != 0f)
			{
				float sign = Math.Sign(deltaMovement.y);
				float reach = Math.Abs(deltaMovement.y) + skinWidth;
				for (int i = 0; i < RAYS; i++)
				{
					var origin = new Vector2(minX + (maxX - minX) * i / (RAYS - 1) + deltaMovement.x, sign > 0f ? maxY : minY);
					RaycastHit2D hit = Physics2D.Raycast(origin, new Vector2(0f, sign), reach, platformMask);
					if (hit)
					{
						reach = hit.distance;
						deltaMovement.y = sign * Math.Max(0f, hit.distance - skinWidth);
						hits.Add(hit);
						if (sign < 0f)
						{
							isGrounded = true;
							groundNormal = hit.normal;
						}
					}
				}
			}

			transform.position = transform.position + deltaMovement;
			if (Time.deltaTime > 0f)
				velocity = deltaMovement / Time.deltaTime;
			foreach (RaycastHit2D hit in hits)
				onControllerCollidedEvent?.Invoke(hit);
		}

		void OnTriggerEnter2D(Collider2D col)
		{
			onTriggerEnterEvent?.Invoke(col);
		}

		void OnTriggerStay2D(Collider2D col)
		{
			onTriggerStayEvent?.Invoke(col);
		}

		void OnTriggerExit2D(Collider2D col)
		{
			onTriggerExitEvent?.Invoke(col);
		}
	}
}
