/*
 * Shows a player's health as three child pips, and places the display with its head image turned
 * in a given direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpProxy : MonoBehaviour
{

    Image imgHead;
    /// <summary>
    /// Filled in Awake from the children imgHp1 to imgHp3.
    /// </summary>
    Image[] arrHp = new Image[3];

    void Awake()
    {
        imgHead = Util.GetChildControl<Image>(gameObject, "head");
        for (int i = 0; i < arrHp.Length;i++ )
        {
            arrHp[i] = Util.GetChildControl<Image>(gameObject,"imgHp"+(i+1));
        }
    }

    /// <summary>
    /// With num = 2, pips one and two show and the third hides; a num of 0 or less hides all of
    /// them.
    /// </summary>
    public void SetHp(int num)
    {
        for (int i = 0; i < num;i++ )
        {
            arrHp[i].gameObject.SetActive(true);
        }
        for (int i = num; i < arrHp.Length; i++)
        {
            arrHp[i].gameObject.SetActive(false);
        }
    }

    public void SetTran(Transform trans)
    {
        transform.position = trans.position;
        imgHead.transform.right = trans.right;
    }
    public void SetTran(Vector3 pos,Vector3 right)
    {
        transform.position = pos;
        imgHead.transform.right = right;
    }
}
