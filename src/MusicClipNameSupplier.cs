/// <summary>
/// Names the music clip (under Resources/music) for a scene.
/// </summary>
public delegate string MusicClipNameSupplier(string sceneName);
