/*
 * Converts Unity's current touches into TouchData objects, reusing a fixed pool of ten instead of
 * allocating new ones each call. A new list is still built on each call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.ui.touch
{
	public class TouchDetector : InputDetector {
		private TouchData[] touchDataPool = new TouchData[]{
			new TouchData(),
			new TouchData(),
			new TouchData(),
			new TouchData(),
			new TouchData(),
			new TouchData(),
			new TouchData(),
			new TouchData(),
			new TouchData(),
			new TouchData()
		};

		public override List<TouchData> GetInput(){
			List<TouchData> inputList = new List<TouchData>();

			int touchCount = Input.touchCount;
			for (int i=0; i<touchCount; i++) {
				Touch touch = Input.GetTouch(i);
				// Slot i is overwritten on every call, so callers must not keep a returned
				// TouchData past the frame it came from.
				TouchData inputData = touchDataPool[i];
				inputData.identifier = touch.fingerId;
				inputData.phase = touch.phase;
				inputData.position = touch.position;

				inputList.Add(inputData);
			}

			return inputList;
		}
	}

}
