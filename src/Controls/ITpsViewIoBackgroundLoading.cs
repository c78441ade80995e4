namespace DRAVEVIO.Robotics.Tps.Controls
{
    /// <summary>
    /// A page that loads its data in the background: the panel calls BackgroundLoad on a thread-pool thread, so it
    /// must touch no window.
    /// </summary>
    public interface ITpsViewIoBackgroundLoading
    {
        void BackgroundLoad();
    }
}
