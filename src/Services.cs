/*
 * Keeps one shared instance whose Initialize sets up the entity service with the contexts.
 */
using UnityEngine;
using Entitas;

public class Services
{
	public void Initialize(Contexts contexts, GameController gameController)
	{
		EntityService.singleton.Initialize(contexts);
	}
    public static Services singleton = new Services();
}
