/*
 * Common base for screen layers with empty Initialize and Dispose hooks; Update advances stamina
 * recovery each frame until LayerInitialized is set true.
 */
using UnityEngine;
using System;

using jp.co.lanvivia.bakabonq.save;

public class LayerBaseScript : MonoBehaviour, IDisposable
{
	public bool LayerInitialized{get;set;}

	protected virtual void Awake()
	{
		LayerInitialized = false;
	}

	protected virtual void Start()
	{

	}

	//スタミナ更新
	protected virtual void Update()
	{
		if(LayerInitialized) return;

		SaveDataManaged.UpdateRecoverStamina();
	}

	public virtual void Initialize()
	{

	}

	public virtual void Dispose()
	{

	}

}
