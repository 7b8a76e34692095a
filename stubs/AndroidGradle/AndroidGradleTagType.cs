// Stand-in for the Android build tool type that src/TagInfo.cs names.
public enum AndroidGradleTagType { }
