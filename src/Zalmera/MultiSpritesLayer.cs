/*
 * A component whose Start and Update do nothing.
 */
using UnityEngine;
using Zalmera;

namespace Zalmera
{
	public class MultiSpritesLayer : MonoBehaviour 
	{
		void Start () 
		{
		}

		void Update () 
		{
		}
	}
}
