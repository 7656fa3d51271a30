/*
 * Enum naming five game scenes, numbered from zero with Menu as 0.
 */
using UnityEngine.SceneManagement;

namespace Zalmera.Model
{
    public enum Scene
    {
        Menu,
        Ingame,
        Garage,
        Fishtank,
        Roof
    }
}
