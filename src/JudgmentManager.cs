/*
 * Scores how closely a flick matches the stroke stored for a card, on a 0 to 100 scale. Each of
 * the 96 rows of EnemyJudgeArrayData holds a start X, start Y, end X and end Y in base-resolution
 * units, so cardId must be 0 to 95. GetAccuracyRate converts the flick to those units and samples
 * both the flick and the card's stroke at 20 points. It gives up to 80 points for card points the
 * flick passes near and up to 25 for matching the stroke's angle, then caps the sum at 100.
 * GetStartPoint and GetEndPoint scale a card's stroke ends back to screen pixels.
 */
using UnityEngine;
using System;

public class JudgmentManager
{
    // スタートXY・ゴールXYを一組にした配列を定義。敵カードの判定配列。
    private float[,] EnemyJudgeArrayData = new float[,] {
        { 228, 492, 215, 292 }, { 261, 530, 100, 435 }, { 297, 541, 148, 382 }, { 273, 551, 179, 390 }, { 312, 493, 199, 364 },
        { 191, 506, 322, 308 }, { 319, 520, 340, 356 }, { 306, 518, 188, 419 }, { 172, 528, 309, 381 }, { 334, 478, 178, 320 },
        { 228, 486, 269, 272 }, { 291, 258, 321, 440 }, { 213, 495, 331, 291 }, { 141, 532, 290, 358 }, { 298, 501, 147, 374 },
        { 226, 310, 373, 504 }, { 369, 505, 168, 234 }, { 179, 487, 295, 356 }, { 157, 515, 284, 391 }, { 323, 525, 205, 375 },
        { 190, 489, 318, 232 }, { 127, 528, 299, 366 }, { 151, 281, 311, 493 }, { 291, 510, 240, 289 }, { 230, 535, 272, 328 },
        { 382, 499, 238, 287 }, { 169, 307, 292, 492 }, { 256, 536, 159, 393 }, { 215, 539, 335, 361 }, { 192, 506, 275, 330 },
        { 312, 522, 158, 388 }, { 337, 530, 208, 416 }, { 184, 523, 342, 453 }, { 312, 446, 167, 355 }, { 234, 511,  98, 340 },
        { 334, 447, 190, 242 }, { 159, 513, 258, 360 }, { 217, 515, 312, 358 }, { 268, 531, 177, 361 }, { 295, 503, 172, 405 },
        { 407, 473, 199, 317 }, { 174, 572, 315, 420 }, { 306, 530, 214, 379 }, { 204, 553, 304, 427 }, { 201, 531, 333, 323 },
        { 246, 525, 339, 364 }, { 302, 539, 176, 342 }, { 224, 340, 244, 522 }, { 271, 501, 152, 333 }, { 424, 471, 193, 328 },
        { 273, 513, 132, 360 }, { 167, 534, 231, 369 }, { 296, 487, 177, 321 }, { 288, 510, 170, 338 }, { 231, 504, 316, 345 },
        { 264, 557, 166, 382 }, { 191, 517, 302, 367 }, { 298, 517, 137, 388 }, { 234, 527, 156, 333 }, { 244, 528, 364, 266 },
        { 113, 497, 273, 389 }, { 289, 507, 198, 345 }, { 253, 386, 260, 555 }, { 303, 521, 160, 384 }, { 217, 504, 355, 370 },
        { 306, 499, 167, 349 }, { 198, 521, 326, 300 }, { 320, 479, 159, 250 }, { 289, 453, 360, 223 }, { 339, 508, 152, 309 },
        { 321, 473, 172, 306 }, { 267, 442, 172, 259 }, { 146, 572, 244, 443 }, { 154, 477, 316, 396 }, { 295, 469, 153, 308 },
        { 369, 483, 219, 351 }, { 151, 508, 255, 391 }, { 288, 479, 105, 372 }, { 265, 504, 186, 372 }, { 273, 471, 190, 343 },
        { 306, 511, 168, 299 }, { 281, 515, 145, 378 }, { 192, 479, 355, 330 }, { 201, 497, 314, 314 }, { 326, 437, 192, 327 },
        { 215, 481, 336, 301 }, { 289, 501, 154, 342 }, { 211, 384, 421, 474 }, { 265, 460, 181, 336 }, { 213, 559, 119, 420 },
        { 180, 460, 316, 341 }, { 334, 473, 189, 399 }, { 298, 524, 192, 371 }, { 268, 514, 127, 337 }, { 195, 474, 314, 303 }, { 212, 496, 111, 383 }
    };

    // 指定カードに対するフリックの正確さを取得
    public int GetAccuracyRate(GameContext gameContext, int cardId, Vector3 startFlickPosition, Vector3 endFlickPosition)
    {
        // Screen pixels are scaled to the BaseWidth by BaseHeight layout; y is shifted by
        // gameContext.OffsetX before scaling, and z is kept.
        startFlickPosition = new Vector3(startFlickPosition.x / Screen.width * GameContext.BaseWidth, (startFlickPosition.y + gameContext.OffsetX) / Screen.height * GameContext.BaseHeight, startFlickPosition.z);
        endFlickPosition = new Vector3(endFlickPosition.x / Screen.width * GameContext.BaseWidth, (endFlickPosition.y + gameContext.OffsetX) / Screen.height * GameContext.BaseHeight, endFlickPosition.z);

        // 距離に見合うポイント
        int accuracyPoint = 0;

        // 許容移動量X・Y
        float moveX = GetMoveX(startFlickPosition, endFlickPosition);
        float moveY = GetMoveY(startFlickPosition, endFlickPosition);

        // 移動距離を格納したポイント全体のBoolean配列
        bool[] isAllPointArray = new bool[20];

        // 敵カードと20点をなぞられたときの移動距離
        float[,] movePointArray = GetEnemyJudgePointArray(cardId);

        // Counts card points matched at least once, so it ranges from 0 to 20.
        int distance = 0; // 許容距離内に含まれているポイントを格納する

        int moveWithoutUseFlickPoint = 0;
        
        // log用
        gameContext.Debug.Log("##### Judge startFlick(X,Y) = (" + startFlickPosition.x + "," + startFlickPosition.y + ")");
        gameContext.Debug.Log("##### Judge endFlick(X,Y) = (" + endFlickPosition.x + "," + endFlickPosition.y + ")");
        // Sampling starts one step past the flick's start, so the 20 guess points run from 1/20 of
        // the way to the flick's end itself. A card point matches when both axes are within 20
        // units, and each card point is counted only once however many guess points fall near it.
        Vector3 guessPoint = startFlickPosition;
        for (int i = 0; i < 20; i++)
        {
            guessPoint.x = guessPoint.x + moveX;
            guessPoint.y = guessPoint.y + moveY;

            for (int ii = 0; ii < 20; ii++)
            {
                if (isAllPointArray[ii] == false && Math.Abs(guessPoint.x - movePointArray[ii,0]) < 20 &&
                    Math.Abs(guessPoint.y - movePointArray[ii, 1]) < 20)
                {
                    isAllPointArray[ii] = true;
                    distance++;
                }
            }
        }

        // Example: 15 matched points give 15 / 20 * 80 = 60; the cast drops any fraction.
        accuracyPoint = (int)(distance / 20f * 80);
        gameContext.Debug.Log("###########JudgeMmentManager point = " + accuracyPoint);

        // 角度の演算
        int idealRadian = GetRadian(startFlickPosition, endFlickPosition) % 180 ;
        int answerRadian = GetRadianForEnemy(cardId) % 180;
        int gap = 180;

        // 大小比較
        if(idealRadian < answerRadian)
        {
            // After the swap, idealRadian holds the larger angle and answerRadian the smaller.
            idealRadian = answerRadian;
            answerRadian = GetRadian(startFlickPosition, endFlickPosition) % 180;
        }

        // 大小比較の結果、どのように引き算をすればよいか
        if(idealRadian + 90 < answerRadian)
        {
            gap = 90 + (90 - ((answerRadian - idealRadian) * -1));
        }else if (idealRadian > answerRadian)
        {
            // Here the gap is the plain difference between the two angles, from 0 to 179 degrees.
            gap = (answerRadian - idealRadian) * -1;
        }else
        {
            gap = answerRadian - idealRadian;
        }
        
        // gapに差を90で引く gapが90 / -90だったら0点になる
        gap = 90 - gap;

        // gapの絶対値（マイナスだとポイントが入らなくなる）
        if (gap < 0)
        {
            gap *= -1;
        }

        // gapが0でなければ角度のポイントを加算する
        if (gap != 0)
        {
            // The score depends on how far the difference is from 90. Example: a difference of 0
            // leaves gap 90 and adds 25 points, 90 adds nothing, and 170 leaves gap 80 and adds
            // 22.
            accuracyPoint += (int)(gap / 90f * 25);
        }

        // 80 positional points plus 25 angle points can reach 105, so the total is clamped to 100.
        if (accuracyPoint > 100)
        {
            accuracyPoint = 100;
        }

        // log用
        gameContext.Debug.Log("###########JudgeMmentManager radianPoint = " + gap);

        // log用
        gameContext.Debug.Log("###########JudgeMmentManager answer = " + accuracyPoint);

        return accuracyPoint;
    }

    // X差分の割合を算出
    private float GetMoveX(Vector3 startFlickPosition, Vector3 endFlickPosition)
    {
        // One twentieth of the flick's horizontal extent, signed to point from start to end;
        // example, start x 300 and end x 200 give -5.
        float moveX = Math.Abs(startFlickPosition.x - endFlickPosition.x) / 20; // アンサー配列のマジックナンバーに由来
        if (startFlickPosition.x > endFlickPosition.x)
        {
            moveX = -moveX;
        }

        return moveX;
    }

    // Y差分の割合を算出
    private float GetMoveY(Vector3 startFlickPosition, Vector3 endFlickPosition)
    {
        // Same as GetMoveX, for the vertical axis.
        float moveY = Math.Abs(startFlickPosition.y - endFlickPosition.y) / 20; // アンサー配列のマジックナンバーに由来
        if (startFlickPosition.y > endFlickPosition.y)
        {
            moveY = -moveY;
        }

        return moveY;
    }

    // 半回転の角度を取得
    private int GetHalfRadian(Vector3 startFlickPosition, Vector3 endFlickPosition)
    {
        // Angle of the vector from end to start, in whole degrees from 0 to 180, with negative
        // atan2 results shifted by 180. Example: start (0,0) and end (10,10) give atan2(-10, -10)
        // = -135, returned as 45.
        float x = startFlickPosition.x - endFlickPosition.x;
        float y = startFlickPosition.y - endFlickPosition.y;
        double r = Math.Atan2(y, x);
        r *= 180 / Math.PI;
        if (r < 0)
        {
            r = 180 + r;
        }

        return (int)r;
    }

    // 半回転の角度を取得
    private int GetHalfRadianForEnemy(int cardId)
    {
        // Same computation as GetHalfRadian, using the card's stored start and end points.
        float x = EnemyJudgeArrayData[cardId,0] - EnemyJudgeArrayData[cardId,2];
        float y = EnemyJudgeArrayData[cardId,1] - EnemyJudgeArrayData[cardId,3];
        double r = Math.Atan2(y, x);
        r *= 180 / Math.PI;
        if (r < 0)
        {
            r = 180 + r;
        }

        return (int)r;
    }

    // 360度回転の角度を取得
    private int GetRadian(Vector3 startFlickPosition, Vector3 endFlickPosition)
    {
        // Like GetHalfRadian, but negatives are shifted by 360, giving 0 to 359; the same example
        // returns 225.
        float x = startFlickPosition.x - endFlickPosition.x;
        float y = startFlickPosition.y - endFlickPosition.y;
        double r = Math.Atan2(y, x);
        r *= 180 / Math.PI;
        if (r < 0)
        {
            r = 360 + r;
        }

        return (int)r;
    }

    // 360度回転の角度を取得
    private int GetRadianForEnemy(int cardId)
    {
        // Card-stroke counterpart of GetRadian, reading columns 0 to 3 of the card's row.
        float x = EnemyJudgeArrayData[cardId,0] - EnemyJudgeArrayData[cardId,2];
        float y = EnemyJudgeArrayData[cardId,1] - EnemyJudgeArrayData[cardId,3];
        double r = Math.Atan2(y, x);
        r *= 180 / Math.PI;
        if (r < 0)
        {
            r = 360 + r;
        }

        return (int)r;
    }

    // 指定したカードのジャッジポイントを20分割し配列に格納したものを返す
    private float[,] GetEnemyJudgePointArray(int cardId)
    {
        // 20分割した座標を格納する配列
        float[,] judgePointArray = new float[20, 2];

        // 初期化
        float moveX = (EnemyJudgeArrayData[cardId,0] - EnemyJudgeArrayData[cardId,2]) / 20; // アンサー配列のマジックナンバーに由来
        float moveY = (EnemyJudgeArrayData[cardId,1] - EnemyJudgeArrayData[cardId,3]) / 20; // アンサー配列のマジックナンバーに由来

        // スタートポイント格納する
        float x = EnemyJudgeArrayData[cardId,0];
        float y = EnemyJudgeArrayData[cardId,1];

        // スタートポイント ～ エンドポイントを一つ一つ配列に格納
        for (int i = 0; i < 20; i++) 
        {
            judgePointArray[i, 0] = x;
            judgePointArray[i, 1] = y;

            x -= moveX;
            y -= moveY;
        }

        return judgePointArray;
    }

    // 指定カードIDのスタート地点のVector3を返す
    public Vector3 GetStartPoint(int cardId)
    {
        // Converts base-layout coordinates to screen pixels by multiplying by the screen-to-base
        // ratio.
        Vector3 point = new Vector3(( EnemyJudgeArrayData[cardId,0] / GameContext.BaseWidth) * Screen.width, ( EnemyJudgeArrayData[cardId,1] / GameContext.BaseHeight) * Screen.height, 0);
        return point;
    }

    // 指定カードのエンド地点のVector3を返す
    public Vector3 GetEndPoint(int cardId)
    {
        Vector3 point = new Vector3(( EnemyJudgeArrayData[cardId,2] / GameContext.BaseWidth) * Screen.width, ( EnemyJudgeArrayData[cardId,3] / GameContext.BaseHeight) * Screen.height, 0);
        return point;
    }
}
