/*
 * Base class for input handlers. It holds the camera that subclasses use to map screen positions
 * to world positions, so Init must come first. It also holds the observer that receives input
 * events, which starts as, and is reset to, a null-object observer.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class PhysicsInputHandler : MonoBehaviour
	{

		protected Camera mainCamera;
		protected IPhysicsInputHandlerObserver observer = new NullPhysicsInputHandlerObserver();

		public virtual void Init(Camera mainCamera)
		{
			this.mainCamera = mainCamera;
		}

		/// <summary>
		/// オブザーバーのインターフェースを更新する。{ NullPhysicsInputHandlerObserver }が入る可能性があります。
		/// </summary>
		/// <param name="observer">Observer.</param>
		public void SetObserver(IPhysicsInputHandlerObserver observer)
		{
			this.observer = observer;
		}

		public void ClearObserver()
		{
			observer = new NullPhysicsInputHandlerObserver();
		}




	}
}
