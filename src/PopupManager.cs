/*
 * Keeps a stack of popup objects with only the top one active, shows a mask while any popup is
 * open, and raises events when the first popup opens and when the last one closes. Other classes
 * reach it through the static Instance set in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Every Awake overwrites this, so the last instance to wake is the one other classes reach.
    /// </summary>
    private static PopupManager smInstance;
    public static PopupManager Instance
    {
        get
        {
            return smInstance;
        }
    }

    public event Action OnPopupOpened;
    public event Action OnAllPopupsClosed;

    [SerializeField]
    private Image mMask;

    [SerializeField]
    private GameObject[] mPopups;

    private List<GameObject> mPopupStack = new List<GameObject>();

    private void Awake()
    {
        smInstance = this;
        mMask.enabled = false;
    }

    public void OpenPopup(Popup popup)
    {
        // OnPopupOpened fires only on the step from empty to one. Opening over an existing popup
        // hides the old top, and ClosePopup shows it again.
        if (mPopupStack.Count == 0)
        {
            NotifyPopupOpened();
        }
        mMask.enabled = true;
        if (mPopupStack.Count > 0)
        {
            Top().SetActive(false);
        }
        // The Popup enum value indexes the serialized array, so the array order must match the
        // enum.
        GameObject popupGameObject = mPopups[(int)popup];
        mPopupStack.Add(popupGameObject);
        popupGameObject.SetActive(true);
    }

    /// <summary>
    /// Requires a non-empty stack, because Top indexes Count - 1.
    /// </summary>
    public void ClosePopup()
    {
        Top().SetActive(false);
        mPopupStack.RemoveAt(mPopupStack.Count - 1);
        if (mPopupStack.Count == 0)
        {
            mMask.enabled = false;
            NotifyAllPopupsClosed();
        }
        else
        {
            Top().SetActive(true);
        }
    }

    public void ClosePopupDueToBackButton()
    {
        // Lets components on the top popup react before it closes; a popup without that method is
        // closed without an error.
        Top().SendMessage("OnHardwareBackButtonClicked", SendMessageOptions.DontRequireReceiver);
        ClosePopup();
    }

    private GameObject Top()
    {
        return mPopupStack[mPopupStack.Count - 1];
    }

    private void NotifyPopupOpened()
    {
        if (OnPopupOpened != null)
        {
            OnPopupOpened();
        }
    }

    private void NotifyAllPopupsClosed()
    {
        if (OnAllPopupsClosed != null)
        {
            OnAllPopupsClosed();
        }
    }
}
