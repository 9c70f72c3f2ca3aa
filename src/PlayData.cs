/*
 * Holds the state of one play session: the score, the ids of cards obtained and a playing flag. A
 * nested Temporary object groups the scratch values of the current play, from cursor width and
 * card movement to flick positions and combo animation counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayData
{

	public int Score;
	public List<int> GetCardIds;
	public bool isGamePlaying;

	//one use value
	public Temporary temporary;

	public PlayData()
	{
		Score = 0;
		Init ();
		temporary = new Temporary();
	}

	/// <summary>
	/// Clears the existing list instead of replacing it, so any code holding a reference to
	/// GetCardIds sees it emptied; Score is not reset here.
	/// </summary>
	public void Init(){
		if(GetCardIds != null){
			GetCardIds.Clear();
		}else{
			GetCardIds = new List<int>();
		}
	}

	public class Temporary{
		/// <summary>
		/// These defaults apply to each new Temporary, so creating a fresh instance restores them.
		/// </summary>
		public float playerCursorWidth = 31;
		public int[] enemyId;
		public GamePlayScreen.GameState gameState;
		public List<int> getCardIdList;
		public List<GameObject> effectObjectList;
		public JudgmentManager judgmentManager;
		public float beforeSize;
		public float nowScale;
		public  float afterSize;
		public float angle;
		public int animeFrame;
		public int percent;
		public float drawPercent;
		public int comboCount;
		public float moveX;
		public float moveY;
		public bool isKirikae;
		public float cardX = 240;
		public float cardMoveX = 25; // ２枚同時に移動する

		// アニメーションエフェクト
		public Vector3 startFlickPosition;
		public Vector3 endFlickPosition;
		public Vector3 effectPosition;
		public bool onTouch;

		//結果
		public int roundCount;
		public int gameCount;
		public int score;

		//白黒エフェクト
		public int whiteOurAnimationFrame;

		public bool percentNumberLabelVisibility;
		public float animationTextureX;
		public float animationTextureY;
		public float animationTextureZ;

		public bool isDrawComboAnimation;
		public int comboAnimationFlame;
	}

}
