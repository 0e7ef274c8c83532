// Replacement for the NGUI kit: the widgets, toggles, inputs, tweens and helpers that the game
// calls, with callback lists that the host fills. It draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public class AnchorPoint { public Transform target; }
	/// <summary>
	/// alpha is a field kept apart from color, so color.a never changes with it. In NGUI, a
	/// widget's alpha is its color's alpha.
	/// </summary>
	public float alpha = 1;
	public int width = 100, height = 100;
	public Color color = Color.white;
	public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint();
	public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas;
}

public class UISpriteData
{
	public string name;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public List<string> GetListOfSprites() { return spriteList.ConvertAll(s => s.name); }
}

public static class EventDelegate
{
	public static void Execute(List<Action> list) { foreach (Action a in list.ToArray()) a(); }
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public List<Action> onClick = new List<Action>();
	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	/// <summary>The toggles of a group are its siblings with the same group number.</summary>
	public int group;
	public List<Action> onChange = new List<Action>();
	bool _value;

	public bool value
	{
		get { return _value; }
		set
		{
			if (_value == value) return;
			_value = value;
			if (value && group != 0 && transform.parent != null)
				foreach (Transform t in transform.parent)
				{
					UIToggle other = t.GetComponent<UIToggle>();
					if (other != null && other != this && other.group == group) other.value = false;
				}
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	void OnClick() { value = group == 0 ? !value : true; }
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool isSelected;
	public List<Action> onChange = new List<Action>(), onSubmit = new List<Action>();

	public string value
	{
		get { return label.text; }
		set { label.text = value; EventDelegate.Execute(onChange); }
	}

	void OnSelect(bool selected) { isSelected = selected; }
	public void Submit() { EventDelegate.Execute(onSubmit); }
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	float _factor, _direction;

	public void PlayForward() { _direction = 1; }
	public void PlayReverse() { _direction = -1; }

	void Update()
	{
		if (_direction == 0) return;
		_factor = Mathf.Clamp01(_factor + _direction * Time.unscaledDeltaTime / duration);
		OnUpdate(_factor);
		if (_factor == 0 || _factor == 1) _direction = 0;
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 0, to = 1;
	protected override void OnUpdate(float factor) { GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, factor); }
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { transform.localPosition = Vector3.zero; }
	/// <summary>
	/// UpdatePosition and UpdateScrollbars have empty bodies here. In NGUI they reposition the
	/// scroll view's content and refresh its scroll bars.
	/// </summary>
	public void UpdatePosition() { }
	public void UpdateScrollbars(bool recalculateBounds) { }
	public void MoveAbsolute(Vector3 absolute) { transform.localPosition += absolute; }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UIProgressBar : MonoBehaviour
{
	public float value = 1;
	/// <summary>
	/// The empty body in this stub leaves nothing to redraw, unlike NGUI, where ForceUpdate redraws
	/// the bar.
	/// </summary>
	public void ForceUpdate() { }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject g = (GameObject)UnityEngine.Object.Instantiate(prefab);
		g.transform.parent = parent.transform;
		g.transform.localPosition = Vector3.zero;
		g.transform.localRotation = Quaternion.identity;
		g.layer = parent.layer;
		return g;
	}
}

/// <summary>Texts by key from Resources/Localization.txt (CSV, first row KEY,English).</summary>
public static class Localization
{
	static Dictionary<string, string> _texts;

	public static string Get(string key)
	{
		if (_texts == null)
		{
			_texts = new Dictionary<string, string>();
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
			string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
			for (int i = 1; i < lines.Length; i++)
			{
				string[] cells = lines[i].Split(new[] { ',' }, 2);
				if (cells.Length == 2) _texts[cells[0]] = cells[1];
			}
		}
		string text;
		return _texts.TryGetValue(key, out text) ? text : key;
	}
}
