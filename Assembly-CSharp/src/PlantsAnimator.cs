/*
 * Plants add themselves to a static list when enabled and remove themselves when disabled, and a
 * PlantsAnimator sets the "Animate" trigger on one random listed plant every timeBetweenAnimations
 * seconds. Both sides create the list when it is null, so the order in which they start up does
 * not matter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Plant : MonoBehaviour
{
	Animator animator;

	void OnEnable()
	{
		if (PlantsAnimator.allPlants == null)
		{
			PlantsAnimator.GenerateList();
		}
		PlantsAnimator.allPlants.Add(this);
		animator = GetComponent<Animator>();
	}

	void OnDisable()
	{
		if (PlantsAnimator.allPlants != null)
        {
            PlantsAnimator.allPlants.Remove(this);
        }
    }

	public void Animate()
	{
		if (animator)
		{
			animator.SetTrigger("Animate");
		}
        else
        {
            print("No animator");
        }
    }
}

public class PlantsAnimator : MonoBehaviour
{
	public static List<Plant> allPlants;
	public float timeBetweenAnimations{get;set;}

    void Awake()
    {
        if (allPlants == null)
        {
            GenerateList();
        }
    }

    void Start() { StartCoroutine(PlantAnimations()); }

    public static void GenerateList()
    {
        allPlants = new List<Plant>();
    }

	IEnumerator PlantAnimations()
	{
		while (true)
		{
			//choose a random plant, animate it
			if (allPlants.Count > 0)
				allPlants[Random.Range(0, allPlants.Count)].Animate();
			yield return new WaitForSeconds(timeBetweenAnimations);
		}
    }

    void OnDestroy()
    {
        // Nulling the list makes the next plant or animator build a fresh one instead of keeping
        // entries from this scene.
        allPlants = null;
    }
}
