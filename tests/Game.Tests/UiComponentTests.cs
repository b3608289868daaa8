using System.Reflection;
using UnityEngine;
using Xunit;

public class UiComponentTests : HostTest
{
    private static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    [Fact]
    public void LoadPrefabInstantiatesItsPrefabAsAChildAtTheOrigin()
    {
        var prefab = new GameObject("Item");
        prefab.SetActive(false);
        prefab.transform.localPosition = new Vector3(5, 5, 0);
        var holder = new GameObject("Holder");
        holder.transform.localPosition = new Vector3(10, 0, 0);
        holder.SetActive(false);
        SetField(holder.AddComponent<csLoadPrefab>(), "_prefab", prefab);

        holder.SetActive(true);

        Transform child = holder.transform.GetChild(0);
        Assert.Equal("Item(Clone)", child.name);
        Assert.Equal(Vector3.zero, child.localPosition);
        Assert.Equal(new Vector3(10, 0, 0), child.position);
    }
}
