/// <summary>
/// Classifies each node of a music tree as root, folder or music entry.
/// </summary>
public enum MusicNodeType
{
    Root,
    Folder,
    Music,
}
