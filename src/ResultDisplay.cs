/*
 * Switches between a one-hand object and another object: after Show exactly one is active, after
 * Init both are hidden, and IsActive records which of the two calls came last.
 */
using UnityEngine;

public class ResultDisplay : MonoBehaviour
{
    [SerializeField]
    private GameObject objectOneHand;
    [SerializeField]
    private GameObject objectOther;
    public bool IsActive { get { return isActive; } }
    private bool isActive;
    public void Init()
    {
        objectOneHand.SetActive(false);
        objectOther.SetActive(false);
        isActive = false;
    }

    public void Show(bool isOneHand)
    {
        objectOneHand.SetActive(isOneHand);
        objectOther.SetActive(!isOneHand);
        isActive = true;
    }
}
