/*
 * Shows a popup holding a web view, driven by animator flags. Opening loads the given URL only
 * once the open animation reaches its idle state; closing hides the view at once, then cancels
 * loading and sets IsEnd when the close animation settles. Input is disabled while either
 * animation runs.
 */
using UnityEngine;
using System.Collections;

public class CollaboPopupWindow : MonoBehaviour
{
	private const string OPEN_KEY = "isOpen";
	private const string CLOSE_KEY = "isClose";

	private const string OPEN = "collabo@open";
	private const string CLOSE = "collabo@close";
	
	public Animator m_AnimController;
	public ButtonScript m_CloseButton;
	public UnityWebView m_WebView;

	/// <summary>
	/// Becomes true only after the close animation finishes; OpenURL clears it again.
	/// </summary>
	private bool m_IsEnd = false;
	public bool IsEnd { get { return m_IsEnd; } }

	void Start ()
	{
		m_CloseButton.Callback = OnClose;	
	}
	
	public void OpenURL(string _url)
	{
		m_IsEnd = false;
		m_AnimController.SetBool(CLOSE_KEY, false);
		m_AnimController.SetBool(OPEN_KEY, true);
		StartCoroutine(WindowAnimation("Open_Idle", false, _url));
	}

	private void OnClose()
	{
		m_AnimController.SetBool(OPEN_KEY, false);
		m_AnimController.SetBool(CLOSE_KEY, true);
		StartCoroutine(WindowAnimation("Close_Idle", true, string.Empty));

		m_WebView.SetVisibility(false);
	}

	IEnumerator WindowAnimation(string _name, bool _isClose, string _url = "")
	{
		SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);
		
		// Gives the animator time to start the transition set by the new flags before its state is
		// polled.
		yield return new WaitForSeconds(0.2f);

		// Checks layer 0 once per frame until the named state is current, with no time limit.
		while (true) {
			AnimatorStateInfo _asi = m_AnimController.GetCurrentAnimatorStateInfo(0);
			if (_asi.IsName(_name)) break;
			yield return null;
		}
		SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);

		if (_isClose) {
			m_WebView.CancelLoading();
			m_IsEnd = true;
		} else {
			Debug.Log(_url);
			m_WebView.LoadURL(_url);
		}
	}
}
