/*
 * Float width and height pair with component-wise arithmetic and exact field-by-field equality.
 */
using UnityEngine;

public struct Size
{

	public float width;
	
	public float height;

	public Size(float w, float h)
	{
		width = w;
		height = h;
	}
	
	public static Size zero
	{
		get { return new Size(0, 0); }
	}

	/// <summary>
	/// other must be a boxed Size. Any other type throws InvalidCastException on the cast, and null
	/// throws as well.
	/// </summary>
	public override bool Equals(object other)
	{
		return width == ((Size) other).width && height == ((Size) other).height;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public static Size operator +(Size a, Size b)
	{
		return new Size(a.width + b.width, a.height + b.height);
	}
	
	/// <summary>
	/// Division follows float rules, so dividing by zero gives infinities or NaN; for example, (2,
	/// 0) / 0 is (+Infinity, NaN).
	/// </summary>
	public static Size operator /(Size a, float d)
	{
		return new Size(a.width / d, a.height / d);
	}

	public static bool operator ==(Size lhs, Size rhs)
	{
		return lhs.width == rhs.width && lhs.height == rhs.height;
	}

	public static bool operator !=(Size lhs, Size rhs)
	{
		return lhs.width != rhs.width || lhs.height != rhs.height;
	}

	/// <summary>
	/// Both multiply orders give the same result, so 2 * s equals s * 2.
	/// </summary>
	public static Size operator *(float d, Size a)
	{
		return new Size(a.width * d, a.height * d);
	}

	public static Size operator *(Size a, float d)
	{
		return new Size(a.width * d, a.height * d);
	}
	
	public static Size operator -(Size a, Size b)
	{
		return new Size(a.width - b.width, a.height - b.height);
	}
	
	public static Size operator -(Size a)
	{
		return new Size(-a.width, -a.height);
	}
}
