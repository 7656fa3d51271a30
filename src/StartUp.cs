/*
 * A Unity component whose Start and Update callbacks contain no code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Zalmera;

public class StartUp : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
    }
}
