/*
 * Wraps a fill image and a text label so that callers can set a bar's fill fraction and caption
 * separately.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class UiBar
{
    [SerializeField] Image imaHpBar;
    [SerializeField] Text txtValue;

    public void SetFillmount(float _fator)
    {
        imaHpBar.fillAmount = _fator;
    }

    public void SetText(string _content)
    {
        txtValue.text = _content;
    }
}
