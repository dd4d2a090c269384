/*
 * Activates its own game object when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

//健康公告自动适配
public class TorvilorHealthNotice : MonoBehaviour
{
    public bool mNeedShow = false; // 是否需要大厅控制 显示隐藏健康公告

    void Start()
    {
        gameObject.SetActive(true);
    }
}
