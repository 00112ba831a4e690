/*
 * Stand-in for the iTween tweening component (its MoveBy, MoveTo and ScaleTo with a Hashtable of
 * arguments). Each call adds an iTween component to the target, which waits "delay" seconds and
 * then moves or scales the transform linearly over "time" seconds in its Update, and removes
 * itself when done. Keys are read without regard to case; numbers may be int, float or double.
 * Read keys: x, y, z, time, delay, isLocal. Others (easetype and the like) are accepted and ignored.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private enum Kind { MoveBy, MoveTo, ScaleTo }

	private Kind kind;
	private Hashtable args;
	private float time;
	private float delay;
	private bool isLocal;
	private bool begun;
	private float elapsed;
	private float done;
	private Vector3 from;
	private Vector3 to;

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, Kind.MoveBy, args);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.MoveTo, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.ScaleTo, args);
	}

	private static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		// Copied now: callers change or reuse their table after the call.
		Hashtable copy = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = copy;
		tween.time = copy.Contains("time") ? ToFloat(copy["time"]) : 1f;
		tween.delay = copy.Contains("delay") ? ToFloat(copy["delay"]) : 0f;
		tween.isLocal = copy.Contains("islocal") && (bool)copy["islocal"];
	}

	private static float ToFloat(object value)
	{
		return Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}

	private float Axis(string key, float otherwise)
	{
		return this.args.Contains(key) ? ToFloat(this.args[key]) : otherwise;
	}

	private Vector3 Axes(Vector3 otherwise)
	{
		return new Vector3(this.Axis("x", otherwise.x), this.Axis("y", otherwise.y), this.Axis("z", otherwise.z));
	}

	private void Begin()
	{
		switch (this.kind)
		{
			case Kind.MoveBy:
				this.to = this.Axes(Vector3.zero);
				break;
			case Kind.MoveTo:
				this.from = this.isLocal ? base.transform.localPosition : base.transform.position;
				this.to = this.Axes(this.from);
				break;
			case Kind.ScaleTo:
				this.from = base.transform.localScale;
				this.to = this.Axes(this.from);
				break;
		}
		this.begun = true;
	}

	private void Apply(float t)
	{
		switch (this.kind)
		{
			case Kind.MoveBy:
				// As iTween's default space (Self): along the object's own axes.
				base.transform.Translate(this.to * (t - this.done));
				this.done = t;
				break;
			case Kind.MoveTo:
				if (this.isLocal)
					base.transform.localPosition = Vector3.Lerp(this.from, this.to, t);
				else
					base.transform.position = Vector3.Lerp(this.from, this.to, t);
				break;
			case Kind.ScaleTo:
				base.transform.localScale = Vector3.Lerp(this.from, this.to, t);
				break;
		}
	}

	private void Update()
	{
		// A copy made by Instantiate carries no arguments (they are not serialised): it stays idle.
		if (this.args == null)
			return;
		if (this.delay > 0f)
		{
			this.delay -= Time.deltaTime;
			return;
		}
		if (!this.begun)
			this.Begin();
		this.elapsed += Time.deltaTime;
		float t = this.time > 0f ? Mathf.Clamp01(this.elapsed / this.time) : 1f;
		this.Apply(t);
		if (t >= 1f)
			Destroy(this);
	}
}
