using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of cubi pieces; inactive ones are reused instead of destroyed, and only active ones are
/// updated each frame.
/// </summary>
public class Overseer : MonoBehaviour
{
	public static Overseer instance;
	public GameObject cubiPrefab;

	public Material battleShader;
	[HideInInspector]public Material normalShader;

	List<CubiInstance> cubis; // Pool de cubis instanciables

	void Awake()
	{
		Initialize();
	}

	public void Initialize()
	{
		normalShader = cubiPrefab.GetComponent<SpriteRenderer>().sharedMaterial;

		instance = this;
		// Starts empty; 200 only sets the capacity and the list still grows beyond it.
		cubis = new List<CubiInstance>(200);
	}

	static public CubiInstance GetCubi() // Para el pool de reciclar cubis
	{
		// Buscamos un cubi disponible
		CubiInstance cubi = null;

		// Linear search for the first inactive cubi, so a lookup costs up to the pool size.
		for(int i = 0; i < instance.cubis.Count && cubi == null; i++)
		{
			if(!instance.cubis[i].active)
			{
				instance.cubis[i].active = true;
				cubi = instance.cubis[i];
			}
		}

		if(cubi == null) // Si no hay ninguno creamos uno
		{
			GameObject go = Instantiate(instance.cubiPrefab);
			cubi = go.GetComponent<CubiInstance>();
			cubi.active = true;
			instance.cubis.Add(cubi); // Lo a√±adimos al pool
		}

		return cubi;
	}

	static public void ReturnCubi(CubiInstance _cubi)
	{
		_cubi.active = false;
		_cubi.transform.SetParent(instance.transform);
		// The returned piece is reparented to the pool and moved to a fixed point away from the
		// board.
		_cubi.transform.position = new Vector3(20f, -20f, 0f);
	}

	// Update
	void Update()
	{
		// Actualitzem només els cubis actius del pool
		for(int i = 0; i < cubis.Count; i++) {
			if (cubis[i].active)
				cubis[i].LeUpdate();
		}
	}
}
