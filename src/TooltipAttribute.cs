/*
 * PropertyAttribute that keeps one caller-supplied string in a readonly field.
 */
using UnityEngine;

public class TooltipAttribute : PropertyAttribute
{
    public readonly string text;

    public TooltipAttribute(string text)
    {
        this.text = text;
    }
}
