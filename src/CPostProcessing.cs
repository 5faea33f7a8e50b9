/*
 * Overlays a film-style effect on its child objects and stretches it for wide screens. Awake finds
 * the children by name, scales them by the ratio of screen width to 1280 (never below 1), and
 * stores them in fields. Update then jitters the noise layer every frame. Every 0.05 seconds it
 * also flashes the scratch sprite for one frame and re-randomises the filter's size. Awake must
 * run first, since Update relies on the fields it fills.
 */
using UnityEngine;

public class CPostProcessing : MonoBehaviour
{

	GameObject _NoiseAndGrain;
	SpriteRenderer _Scratch;

	GameObject _Filter1;

	GameObject _SceneChangeBackGround;
	GameObject _BG;

	float fTimer;
	float fShowTime;

	float fShiftRatio;
	float _FilterDefaultScaleX;

	// Use this for initialization
	void Awake()
	{
		// Passing true includes inactive children, so disabled effect objects are still found.
		Transform[] transforms = transform.GetComponentsInChildren<Transform>(true);
		int count = transforms.Length;

		//해상도에 대한 정보 갱신
		Etc.CalculateSize();
		float wscale = Etc.fScreenWidth / 1280.0f;
		// For example, a 1920-wide screen gives 1.5, while a 1024-wide screen gives 0.8, which is
		// raised to 1 so layers are never shrunk.
		fShiftRatio = wscale > 1.0f ? wscale : 1.0f;


		for (int i = 0; i < count; ++i)
		{
			if (transforms[i].gameObject.name == "NoiseAndGrain")
			{
				_NoiseAndGrain = transforms[i].gameObject;
				_NoiseAndGrain.transform.localScale = new Vector3(_NoiseAndGrain.transform.localScale.x * fShiftRatio,
					_NoiseAndGrain.transform.localScale.y * fShiftRatio,
					_NoiseAndGrain.transform.localScale.z);
			}
			else if (transforms[i].gameObject.name == "Scratch")
			{
				_Scratch = transforms[i].gameObject.GetComponent<SpriteRenderer>();
			}
			else if (transforms[i].gameObject.name == "filter1")
			{
				_Filter1 = transforms[i].gameObject;
				// This is kept as the lower bound for the random width that Update picks for the
				// filter.
				_FilterDefaultScaleX = _Filter1.transform.localScale.x * fShiftRatio;
				_Filter1.transform.localScale = new Vector3(_FilterDefaultScaleX,
					_Filter1.transform.localScale.y,
					_Filter1.transform.localScale.z);
			}
			else if (transforms[i].gameObject.name == "SceneChangeBackGround")
			{
				_SceneChangeBackGround = transforms[i].gameObject;
				_SceneChangeBackGround.transform.localScale = new Vector3(_SceneChangeBackGround.transform.localScale.x * fShiftRatio,
					_SceneChangeBackGround.transform.localScale.y,
					_SceneChangeBackGround.transform.localScale.z);
			}
			else if (transforms[i].gameObject.name == "bg")
			{
				_BG = transforms[i].gameObject;
				_BG.transform.localScale = new Vector3(_BG.transform.localScale.x * fShiftRatio,
					_BG.transform.localScale.y,
					_BG.transform.localScale.z); 
			}


		}

		GameObject fog = GameObject.Find("fog");
		// When the scene has an object named "fog", the background layer is hidden.
		if (fog)
		{
			_BG.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// A new random spin and offset each frame make the grain look animated.
		_NoiseAndGrain.transform.localEulerAngles = new Vector3(0,
		0,
		Random.Range(0f, 360f));

		_NoiseAndGrain.transform.localPosition = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));

		fTimer += Time.deltaTime;
		if (!_Scratch)
			return;
		// Once 0.05 s has passed, the first frame shows the scratch at a random x. The next frame
		// is still over the threshold, so it hides the scratch, resets the timer and rescales the
		// filter.
		if (fTimer > 0.05f)
		{
			if (!_Scratch.enabled)
			{
				_Scratch.enabled = true;
				_Scratch.transform.localPosition = new Vector3(Random.Range(-1.0f, 1.0f), 0, -1);
			}
			else
			{
				_Scratch.enabled = false;

				fTimer = 0;

				// The width stays within 0.1 above the stored default, and the height is between
				// 0.8 and 0.9.
				_Filter1.transform.localScale = new Vector3(Random.Range(_FilterDefaultScaleX, _FilterDefaultScaleX + 0.1f), Random.Range(0.8f, 0.9f));
			}
		}
		

	}
}
