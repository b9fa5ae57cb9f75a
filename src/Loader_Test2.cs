/*
 * Provides a Back method that loads the scene named Loader_Test through Application.LoadLevel.
 */
using UnityEngine;

public class Loader_Test2 : MonoBehaviour 
{
	public void Back()
    {
        Application.LoadLevel("Loader_Test");
    }
}
