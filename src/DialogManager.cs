/*
 * A singleton that clones dialog prefabs under a root canvas transform, keeps every open one in
 * dialogPool, and shows a shared dark background while any dialog is open. Each frame Update
 * destroys the dialogs whose close has finished and hides the background once the pool is empty.
 * ShowDialog picks a prefab by GameObject name, and ShowCommonDialog clones the common dialog and
 * applies its parameters.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogManager : SingletonScript<DialogManager>
{

    /// <summary>
    /// ルートのキャンパスTransform
    /// </summary>
    [SerializeField]
    private RectTransform root;

    /// <summary>
    /// 黒背景のGameObject
    /// </summary>
    [SerializeField]
    private GameObject bg;

    /// <summary>
    /// 共通ダイアログ
    /// </summary>
    [SerializeField]
    private CommonDialog commonDialog;

    /// <summary>
    /// ダイアログのプレハブリスト
    /// </summary>
    [SerializeField]
    private List<Dialog> dialogPrefabList;

    /// <summary>
    /// Dialogs are held in creation order, and SetParent also makes each new one the last child of
    /// root, which is the child Dialog lets Escape close.
    /// </summary>
    private List<Dialog> dialogPool = new List<Dialog>();

    public bool HasActiveDialog { get { return dialogPool.Count > 0; } }

    private void Update()
    {
        // Walks backwards so that RemoveAt does not shift entries still to be visited.
        for (int i = dialogPool.Count - 1; i >= 0; i--)
        {
            if (dialogPool[i].IsCloseFinished)
            {
                Destroy(dialogPool[i].gameObject);
                dialogPool.RemoveAt(i);
                bg.SetActive(dialogPool.Count > 0);
            }
        }
    }

    public CommonDialog ShowCommonDialog(CommonDialog.Param param)
    {
        // The cast holds because GetComponent<Dialog> returns the CommonDialog component carried
        // by the cloned common dialog.
        CommonDialog dialog = CreateDialog(commonDialog) as CommonDialog;
        dialog.SetParam(param);
        return dialog;
    }

    /// <summary>
    /// ダイアログを表示
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Dialog ShowDialog(string name)
    {
        // The name must equal the prefab's GameObject name exactly, and the first match in the
        // list wins if names repeat.
        Dialog prefab = dialogPrefabList.Find(x => x.gameObject.name == name);
        return CreateDialog(prefab);
    }

    /// <summary>
    /// ダイアログを生成
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    private Dialog CreateDialog(Dialog prefab)
    {
        GameObject instance = Instantiate(prefab.gameObject);
        // worldPositionStays is true, so the instance keeps its world position when moved under
        // root.
        instance.GetComponent<RectTransform>().SetParent(root, true);
        instance.SetActive(true);

        Dialog dialog = instance.GetComponent<Dialog>();
        dialog.Open();
        dialogPool.Add(dialog);

        if (!bg.activeInHierarchy)
        {
            bg.SetActive(true);
        }

        return dialog;
    }

}
