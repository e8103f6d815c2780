/*
 * Stores one open callback and one close callback, which SetCallback sets together. OnOpen and
 * OnClose each invoke the matching callback and skip it if it is null; a later SetCallback
 * replaces both.
 */
using UnityEngine;
using System;

public class ClawAnimator : MonoBehaviour
{
    private Action onClose;
    private Action onOpen;

    public void SetCallback(Action onOpen, Action onClose)
    {
        this.onOpen = onOpen;
        this.onClose = onClose;
    }

    public void OnClose()
    {
        if (onClose != null)
        {
            onClose();
        }
    }

    public void OnOpen()
    {
        if (onOpen != null)
        {
            onOpen();
        }
    }
}
