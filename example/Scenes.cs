// The scenes the game loads, as the host builds them: each registered name holds the root objects a
// scene of that name has (scenes themselves are not written; see ../shared/DESIGN.md).
using UnityEngine;

public static class Scenes
{
    public const string First = "Start";

    public static void Register()
    {
        Host.RegisterScene(First, () =>
        {
            new GameObject("GameManager") { tag = "GameManager" };
            new GameObject("Loading") { tag = "Loading" };
            new GameObject("MainRoot") { tag = "MainRoot" };
        });
    }
}
