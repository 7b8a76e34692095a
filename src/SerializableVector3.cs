using System;
using UnityEngine;

/// <summary>
/// A Vector3 that can be saved: it converts to and from Vector3 both ways and compares by value.
/// It declares no == operator, so comparing it with a Vector3 goes through the conversion.
/// </summary>
[Serializable]
public struct SerializableVector3
{
    public float x;
    public float y;
    public float z;

    public SerializableVector3(float rX, float rY, float rZ)
    {
        x = rX;
        y = rY;
        z = rZ;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is SerializableVector3))
        {
            return false;
        }
        SerializableVector3 other = (SerializableVector3)obj;
        return x == other.x && y == other.y && z == other.z;
    }

    public override int GetHashCode()
    {
        return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
    }

    public override string ToString()
    {
        return String.Format("[{0}, {1}, {2}]", x, y, z);
    }

    public static implicit operator Vector3(SerializableVector3 rValue)
    {
        return new Vector3(rValue.x, rValue.y, rValue.z);
    }

    public static implicit operator SerializableVector3(Vector3 rValue)
    {
        return new SerializableVector3(rValue.x, rValue.y, rValue.z);
    }

    public static SerializableVector3 operator -(SerializableVector3 a, SerializableVector3 b)
    {
        return new SerializableVector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }
}
