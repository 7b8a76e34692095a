/*
 * Pairs an EaseAnimator2D value with a Graph and a rate. The one-argument constructor behind all
 * four static presets sets Graph.Pow and rate 2, while the three-argument constructor takes every
 * field from the caller.
 */
using UnityEngine;

public struct Easing
{
	public EaseAnimator2D ease;
	public Graph graph;
	public float rate;

	public Easing (EaseAnimator2D e, Graph g, float r)
	{
		ease = e;
		graph = g;
		rate = r;
	}
	public Easing (EaseAnimator2D e)
	{
		ease = e;
		graph = Graph.Pow;
		rate = 2;
	}
	public static Easing linear {
		get {
			return new Easing (EaseAnimator2D.Linear);
		}
	}
	public static Easing easeIn {
		get {
			return new Easing (EaseAnimator2D.EaseIn);
		}
	}
	public static Easing easeOut {
		get {
			return new Easing (EaseAnimator2D.EaseOut);
		}
	}
	public static Easing easeInOut {
		get {
			return new Easing (EaseAnimator2D.EaseInOut);
		}
	}
}
