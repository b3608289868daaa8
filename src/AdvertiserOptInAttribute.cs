/*
 * Marker PropertyAttribute with no fields; its constructor does nothing.
 */
using UnityEngine;

public class AdvertiserOptInAttribute : PropertyAttribute
{
    public AdvertiserOptInAttribute()
    {
    }
}
