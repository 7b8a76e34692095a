/*
 * Lists horizontal text alignment choices, stored as a byte-backed enum.
 */
using UnityEngine;


public enum TextAligment: byte {
	Left,
	Center,
	Right
}
