/*
 * Each frame, collects input from every detector and passes each touch to all registered
 * listeners, choosing the callback by phase. Listeners are called in the order they registered.
 */
using System.Collections.Generic;
using UnityEngine;


namespace jp.co.lanvivia.ui.touch
{
	public class TouchHandler : MonoBehaviour {
		private InputDetector[] detectorList = new InputDetector[]{
			new TouchDetector()
		};

		private List<ITouchEventListener> listenerList = new List<ITouchEventListener>();


		private void Update(){
			List<TouchData> inputList = new List<TouchData>();

			foreach (InputDetector detector in detectorList) {
				inputList.AddRange(detector.GetInput());
			}

			foreach (TouchData data in inputList) {
				DispatchEventListener (data);
			}
		}

		public void RegisterListener(ITouchEventListener listener){
			// Duplicates are allowed, so a listener registered twice is called twice. Remove drops
			// only one occurrence.
			listenerList.Add (listener);
		}

		public void UnregisterListener(ITouchEventListener listener){
			listenerList.Remove (listener);
		}

		private void DispatchEventListener(TouchData data){
			// Canceled has no case, so canceled touches reach no listener.
			switch(data.phase){
			case TouchPhase.Began:
				IterateListeners(x => x.OnTouchBegan(data));
				break;
			case TouchPhase.Moved:
				IterateListeners(x => x.OnTouchMoved(data));
				break;
			case TouchPhase.Stationary:
				IterateListeners(x => x.OnTouchStaytionary(data));
				break;
			case TouchPhase.Ended:
				IterateListeners(x => x.OnTouchEnded(data));
				break;
			}
		}

		private void IterateListeners(System.Action<ITouchEventListener> action){
			// Listeners must not register or unregister from inside a callback, because changing
			// the list during foreach throws.
			foreach (ITouchEventListener listener in listenerList) {
				action (listener);
			}
		}
	}

}
