// Stand-in for the NGUI user-interface toolkit: widgets keep their colour, sprite and text, buttons
// and event triggers run their EventDelegate lists when the host sends them OnClick or OnPress, and
// the slider runs onChange when its value changes. Nothing is drawn here.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text;
}

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled)
			EventDelegate.Execute(onClick);
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();
	public List<EventDelegate> onDragEnd = new List<EventDelegate>();

	void OnPress(bool pressed)
	{
		EventDelegate.Execute(pressed ? onPress : onRelease);
	}
}

/// <summary>A callback, or a public method named on a target as a scene stores it.</summary>
public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;
	readonly MonoBehaviour target;
	readonly string methodName;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (callback != null)
			callback();
		else if (target)
			target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, null, System.Type.EmptyTypes, null).Invoke(target, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate d in list.ToArray())
			d.Execute();
	}
}

public class UISlider : MonoBehaviour
{
	float current = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>0 to 1; a change runs onChange.</summary>
	public float value
	{
		get { return current; }
		set
		{
			value = Mathf.Clamp01(value);
			if (value == current)
				return;
			current = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}

public class UIScrollView : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	/// <summary>Scrolls the panel above so that the child sits at its centre.</summary>
	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
		Transform view = transform.parent;
		UIPanel panel = view.GetComponent<UIPanel>();
		view.localPosition = new Vector3(-target.localPosition.x, view.localPosition.y, view.localPosition.z);
		panel.clipOffset = new Vector2(target.localPosition.x, panel.clipOffset.y);
	}
}
