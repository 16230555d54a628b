namespace jp.co.lanvivia.physics
{
	/// <summary>
	/// The observer that does nothing, so input handlers need no null checks.
	/// </summary>
	public class NullPhysicsInputHandlerObserver : IPhysicsInputHandlerObserver
	{
		public void OnCreateInput(PhysicsTouch created) { }
		public void OnDisposeInput(PhysicsTouch finished) { }
		public void OnUpdateStatus() { }
	}
}
