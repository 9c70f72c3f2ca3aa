/*
 * Named z depths for elements of the game scene, from 100 for Anime up to 800 for
 * YajirushiInVisible; most steps are 50 apart, which leaves room to place new layers between
 * existing ones.
 */
using UnityEngine;

public class GameLayer {

  public const float Anime = 100f;
  public const float RoundLamp = 150f;
  public const float ComboBigSmall = 200f;
  public const float Frame = 250f;
  public const float Combo = 300f;
  public const float ComboText = 350f;
  public const float PlayerLine = 400f;
  public const float EnemyPerfectLine = 450f;
  public const float WhiteOut = 500f;
  public const float AnimeEffect = 550f;
  public const float Yajirushi = 575f;
  public const float YajirushiWaku = 590f;
  public const float EnemyBackGround = 600f;
  public const float EnemyCharacter = 650f;
  public const float EnemyBlend = 700f;

  public const float YajirushiInVisible = 800f;

}
