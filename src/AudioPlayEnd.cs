/// <summary>
/// 音效播放结束回调
/// </summary>
public delegate void AudioPlayEnd();
