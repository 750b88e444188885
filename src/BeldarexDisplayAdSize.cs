/*
 * Lists three display ad sizes, each tagged with a width-by-height description string.
 */
using UnityEngine;
using System.ComponentModel;

public enum BeldarexDisplayAdSize {
    [DescriptionAttribute("320x50")]
    SIZE_320X50 = 0,
    [DescriptionAttribute("640x100")]
    SIZE_640X100,
    [DescriptionAttribute("768x90")]
    SIZE_768X90
};
