/*
 * Receives each touch phase (began, moved, stationary, ended) with its TouchData.
 */
namespace jp.co.lanvivia.ui.touch {
    public interface ITouchEventListener
    {
        void OnTouchBegan(TouchData data);
        void OnTouchMoved(TouchData data);
        void OnTouchStaytionary(TouchData data);
        void OnTouchEnded(TouchData data);
    }
}
