/*
 * Ad registration with setup, teardown, and success or failure events.
 */
using System;

namespace jp.co.lanvivia.bakabonq.ad
{
	public interface IRegisterAdCallback
	{
		event Action EventSuccess;
		event Action EventFailed;
		void Initialize();
		void Destroy();
	}
}
