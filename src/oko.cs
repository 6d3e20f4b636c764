/*
 * Calls the viecko's Zmurk at random intervals of 5 to 15 s; LookAt has an empty body.
 */
using UnityEngine;

public class oko : MonoBehaviour 
{
	[SerializeField] public viecko Viecko;
	[SerializeField] public zrenicka Zrenicka;

	private float timer;
	
	public void LookAt(Vector3 point){
	}

	void Start(){
		timer = UnityEngine.Random.Range (5f, 15f);
	}


	void Update(){
		timer -= Time.deltaTime;
		
		if (timer <= 0) {
			Viecko.Zmurk();
			timer = UnityEngine.Random.Range (5f, 15f);
		}
	}
}
