// Stands in for the iTween tweening plug-in: only Hash, ScaleTo and ScaleFrom, eased linearly.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	Vector3 from;
	Vector3 to;
	float duration;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, (Vector3)args["scale"]);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 original = target.transform.localScale;
		target.transform.localScale = (Vector3)args["scale"];
		Launch(target, args, original);
	}

	static void Launch(GameObject target, Hashtable args, Vector3 to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.to = to;
		tween.duration = args["time"] != null ? Convert.ToSingle(args["time"]) : 1f;
	}

	void Start()
	{
		CallBack("onstart", gameObject);
		from = transform.localScale;
	}

	void Update()
	{
		elapsed += args["ignoretimescale"] is true ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < duration)
		{
			// The scale moves linearly here, while iTween's default ease type is easeOutExpo; this
			// stub ignores keys such as delay and easetype.
			transform.localScale = Vector3.Lerp(from, to, elapsed / duration);
			return;
		}
		transform.localScale = to;
		enabled = false;
		Destroy(this);
		GameObject target = args["oncompletetarget"] as GameObject;
		CallBack("oncomplete", target != null ? target : gameObject);
	}

	void CallBack(string key, GameObject target)
	{
		if (args[key] is string method)
		{
			target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}
}
