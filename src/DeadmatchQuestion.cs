/*
 * Shows one question image in a sliding carousel of four slots. The current slot is centered at
 * full size and opacity, prev and next are half size and faded on either side, and invisible sits
 * off-screen to the right. Init stores the sprite collections and places the item in its slot
 * immediately. InitQuestion picks the image from the player or team collection. Each MoveNext
 * advances the slot by 0.4 s tweens, unless a pending dontMove makes it skip one call.
 */
using UnityEngine;
using DG.Tweening;

public class DeadmatchQuestion : MonoBehaviour {

	[SerializeField]
	tk2dBaseSprite sprImage;

	public enum Position {

		/// <summary>
		/// The declared order drives MoveNext, which adds one to the slot and wraps next back to
		/// current.
		/// </summary>
		current, prev, invisible, next
	}
	Position activePosition;
	public Position ActivePosition {

		get { return activePosition; } 
	}

	RectTransform rect;

	bool dontMove;

	tk2dSpriteCollectionData teamColl;
	tk2dSpriteCollectionData playersColl;

	void Awake() {

		rect = GetComponent<RectTransform>();
	}
	
	public void Init(Position pos, tk2dSpriteCollectionData teamColl, tk2dSpriteCollectionData playersColl, bool dontMove = false) {

		this.teamColl = teamColl;
		this.playersColl = playersColl;

		activePosition = pos;
		this.dontMove = dontMove;
		InitPosition();
	}

	public void InitQuestion(ImageQuestion q) {

		if (q.type == QuestionType.Player) {

			sprImage.SetSprite(playersColl, q.spriteName); 

		} else if (q.type == QuestionType.Team) {
			
			sprImage.SetSprite(teamColl, q.spriteName);
		}
	}

	void InitPosition() {

		if (activePosition == Position.current) {

			sprImage.color = sprImage.SetAlphaColor(1f);
			rect.localScale = Vector3.one;
			rect.anchoredPosition = new Vector2(0f, 300f);

		} else {

			sprImage.color = sprImage.SetAlphaColor(.3f);
			rect.localScale = Vector3.one * .5f;

			if (activePosition == Position.next) {
				
				rect.anchoredPosition = new Vector2(405, 320);
			} else if (activePosition == Position.prev) {

				rect.anchoredPosition = new Vector2(-405, 320);
			} else if (activePosition == Position.invisible) {
				
				rect.anchoredPosition = new Vector2(990, 300);
			}
		}
	}

	public void MoveNext() {
		
		if (dontMove) {
			
			// Flips the flag from true to false, so only the first MoveNext after Init is skipped.
			dontMove = !dontMove;
			
			return;
		}

		Position newPos = Position.current;
		
		// Slot order: current goes to prev, prev to invisible, invisible to next, and next wraps
		// back to current.
		if (activePosition != Position.next) {

			newPos = activePosition + 1;
		}

		if (newPos == Position.current) {
			
			sprImage.DOFade(1, .4f);
			rect.DOScale(1f, .4f);
			rect.DOAnchorPos(new Vector2(0f, 300f), .4f);


		} else if (newPos == Position.prev) {
			
			sprImage.DOFade(.3f, .4f);
			rect.DOScale(.5f, .4f);
			rect.DOAnchorPos(new Vector2(-405, 300), .4f);

		} else if (newPos == Position.next) {
			
			sprImage.DOFade(.3f, .4f);
			rect.DOScale(.5f, .4f);
			rect.DOAnchorPos(new Vector2(405, 300), .4f);

		} else if (newPos == Position.invisible) {
			
			// Slides out to the left and then jumps to the right edge, so the item later re-enters
			// as next from the right side.
			rect.DOAnchorPos(new Vector2(-990, 300), .4f).OnComplete(() => {
				
				rect.anchoredPosition = new Vector2(990, 300);
			});
		}

		activePosition = newPos;
	}
}
