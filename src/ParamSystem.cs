/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class ParamSystem : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
