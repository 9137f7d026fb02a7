/// <summary>
/// What ADManager.showVideo(ADCallback, int) reports back, with the index it was given.
/// </summary>
public interface ADCallback
{
    void onVideoComplete(int index);
    void onVideoFailed(int index);
    void onVideoClose(int index);
    void onVideoShow(int index);
}
