/*
 * On start, enables one level object chosen by Constants.Selected_Level, then picks one of three
 * random weathers and sets the skybox and rain objects to match.
 */
using UnityEngine;

public class lvlmanager : MonoBehaviour {

	public Material raining;
	public Material evening;
	public Material day;
	public GameObject[] ListOfLevels;
	public GameObject ColliderWall;
	public GameObject[] rain;

	void Start () {

		if(Constants.Selected_Level == 4)
		{
			ListOfLevels[0].SetActive(true);
		}
		else if(Constants.Selected_Level != 5 && Constants.Selected_Level != 3 && Constants.Selected_Level != 2 && Constants.Selected_Level != 1)
		{
			// The index is the level minus five, so level 6 enables ListOfLevels[1], and level 9
			// also hides ColliderWall.
			ListOfLevels[(Constants.Selected_Level)-5].SetActive(true);
			if((Constants.Selected_Level % 3 == 0))
			{
				ColliderWall.SetActive(false);
			}
		}

		// The integer overload of Random.Range excludes its upper bound, so this gives 0, 1 or 2.
		int weather = Random.Range(0,3);

		if(weather==1)
		{
			RenderSettings.skybox = evening;
			foreach(GameObject a in rain)
			{
				a.SetActive(false);
			}
		}
		else if(weather==2)
		{
			RenderSettings.skybox = raining;
			foreach(GameObject a in rain)
			{
				a.SetActive(true);
			}
		}
		else if(weather==0)
		{
			RenderSettings.skybox = day;
			// Only the day weather stops the attached AudioSource.
			GetComponent<AudioSource>().Stop();
			foreach(GameObject a in rain)
			{
				a.SetActive(false);
			}
		}
	}
	
	void Update () {
	
	}
}
