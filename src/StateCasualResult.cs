/*
 * Holds the result panel for a casual win. The owning screen fills in the collection image and
 * name, or calls DisableColl when the weapon has none, and then calls Show.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class StateCasualResult : MonoBehaviour 
{
	[SerializeField]
	private tk2dBaseSprite imageCollection;
	[SerializeField]
	private TextMeshProUGUI textCollection;
	[SerializeField]
	private AnimationController anim;

	public void Show()
	{
		gameObject.SetActive(true);
		anim.BeforeShow();
		anim.Show();
	}

	public void SetCollectionImage(string image)
	{
		imageCollection.gameObject.SetActive (true);
		imageCollection.SetSprite (image);
	}

	public void SetCollectionName(string name)
	{
		textCollection.text = name;
	}

	public void DisableColl()
	{
		imageCollection.gameObject.SetActive (false);
		textCollection.text = "Not part of any collection";
	}
	
	public IEnumerator Hide()
	{
		yield return new WaitForSeconds(anim.Hide());
		// Deactivated only after the hide animation's duration has passed.
		gameObject.SetActive(false);
	}
}
