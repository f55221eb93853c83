// Stand-in for the UerusH native dialog plugin: the dialog is printed, not shown.
using System;
using UnityEngine;

public class UerusH
{
    public static UerusH Instance = new UerusH();

    public void ShowInAppDialog(string message, string buttonText, Action onClose) => Debug.Log("[dialog] " + message + " [" + buttonText + "]");
}
