/*
 * Notified when a PhysicsTouch is created or disposed, and on status updates.
 */
namespace jp.co.lanvivia.physics {
    public interface IPhysicsInputHandlerObserver
    {
        void OnCreateInput(PhysicsTouch created);
        void OnDisposeInput(PhysicsTouch finished);
        void OnUpdateStatus();
    }
}
