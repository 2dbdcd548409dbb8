/*
 * A confirmation dialog. OpenWindow sets the title and description text, stores a required sure
 * callback and an optional cancel callback, then asks WindowMgr to show the window. InitCtrl finds
 * the two Text and two Button children by name, and InitMsg and ClearMsg use those buttons, so
 * InitCtrl must run first. Either click plays the "click" sound, runs its stored callback, and
 * closes the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SureWindow : BaseWindowWrapper<SureWindow>
{
    private Text txtTitle;
    private Text txtDesc;
    private Button btnSure;
    private Button btnCancel;

    private Action sureCallback;
    private Action cancelCallBack;

    protected override void InitCtrl()
    {
        txtTitle = Util.GetChildControl<Text>(gameObject,"txtTitle");
        txtDesc = Util.GetChildControl<Text>(gameObject, "txtDesc");
        btnSure = Util.GetChildControl<Button>(gameObject, "btnSure");
        btnCancel = Util.GetChildControl<Button>(gameObject, "btnCancel");
    }

    protected override void OnPreOpen()
    {
        
    }

    protected override void OnOpen()
    {
        
    }

    protected override void InitMsg()
    {
        btnSure.onClick.AddListener(OnSureClick);
        btnCancel.onClick.AddListener(OnCancelClick);
    }

    protected override void ClearMsg()
    {
        btnSure.onClick.RemoveListener(OnSureClick);
        btnCancel.onClick.RemoveListener(OnCancelClick);
    }

    public void OpenWindow(string title, string desc,Action _sureCallBack,Action _cancelCallBack =null)
    {
        // The text is written before WindowMgr opens the window, so InitCtrl must already have
        // found txtTitle and txtDesc.
        Util.SetText(txtTitle,title);
        Util.SetText(txtDesc,desc);

        sureCallback = _sureCallBack;
        cancelCallBack = _cancelCallBack;

        Singleton<WindowMgr>.Instance.OpenWindow<SureWindow>();
    }

    private void OnSureClick()
    {
        SingletonMonoBehavior<SoundManager>.Instance.PlaySound("click");

        if (sureCallback!=null)
        {
            sureCallback();
            // The callback is cleared after it runs. A second sure click without a new OpenWindow
            // therefore reaches the error branch, but the window still closes.
            sureCallback = null;
        }
        else
        {
            Debug.LogError("sureCallback is null");
        }

        Singleton<WindowMgr>.Instance.CloseWindow<SureWindow>();
    }

    private void OnCancelClick()
    {
        SingletonMonoBehavior<SoundManager>.Instance.PlaySound("click");
        if (cancelCallBack != null)
        {
            cancelCallBack();
            cancelCallBack = null;
        }
        
        Singleton<WindowMgr>.Instance.CloseWindow<SureWindow>();
    }
}
