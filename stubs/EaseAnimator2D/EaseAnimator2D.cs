// Stand-in for the 2D ease animator package that src/Easing.cs names: its ease kinds and graphs.
public enum EaseAnimator2D { Linear, EaseIn, EaseOut, EaseInOut }

public enum Graph { Pow }
