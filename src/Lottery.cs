/*
 * Draws ten distinct card ids for a round, favouring cards on the most recently opened pages. The
 * number of open pages comes from saved collection flags: three to start, plus one for each fully
 * collected block of 12 cards, capped at eight. The constructor chooses a mode from that number
 * and then builds three candidate lists, so the mode must be set before Init runs. GetLotResult
 * gives each of its ten slots a category, draws from that category's list, and retries on an empty
 * list or a repeated id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 抽選を行うクラス
/// </summary>
public class Lottery
{
    /// <summary>
    /// Standard applies while at most six pages are open, Extra from seven open pages until every
    /// card is collected, and Complete once all 96 are collected.
    /// </summary>
    private enum LotMode
    {
        Standard,           // 標準の抽選モード
        Extra,              // ３つ以上が新規ではない時に使用される抽選モード
        Complete            // 全部取り終わった状態での抽選モード
    }

    // 最大カード数
    private const int MaxCardId = 96;

    // 現在のモード
    private LotMode lotMode;

    // 新規として選ばれるカードのリスト
    private List<int> newCardIds;

    // 開始３ページの抽選用リスト
    private List<int> opening3PageCardIds;

    // 開始数ページの抽選用リスト
    private List<int> openingYoungPageCardIds;

    public Lottery(GameContext gameContext)
    {
        gameContext.Debug.Log("######GetFinalCardNo : " + GetFinalCardNo(gameContext));

        // Example: with blocks 0-11, 12-23 and 24-35 fully collected, GetFinalCardNo returns (3 +
        // 3) * 12 - 1 = 71, which is below 83, so the mode is Standard; a fourth full block gives
        // 83 and Extra.
        if (isComplete(gameContext))
        {
            lotMode = LotMode.Complete;
        }
        else if (GetFinalCardNo(gameContext) < 83)
        {
            lotMode = LotMode.Standard;
        }
        else
        {
            lotMode = LotMode.Extra;
        }
		
        // Every Read method switches on lotMode, so Init must run after the mode is chosen.
        Init(gameContext);
    }

    /// <summary>
    /// 抽選結果を返却する
    /// </summary>
    /// <returns></returns>
    public int[] GetLotResult(GameContext gameContext)
    {
        int    failedDrawCount = 0;

        System.Random    rnd = new System.Random(System.Environment.TickCount);

        // Every slot starts at -1, which no card id takes, so the uniqueness check never matches
        // an unfilled slot.
        int[] answer = new int[10];
        bool[] isExist = new bool[10];
        for(int i = 0; i < 10; i++)
        {
            isExist[i] = true;
            answer[i] = -1;
        }
        int[] slotCategories = new int[10];

        // Rejection sampling makes slotCategories a random ordering of 0 to 9, because a digit is
        // kept only if no earlier slot took it. Each round therefore has exactly one new-card slot
        // (category 2), seven slots from opening3PageCardIds and two (categories 4 and 7) from
        // openingYoungPageCardIds.
        for (int i = 0; i < 10; i++)
        {
            while (true)
            {
                slotCategories[i] = rnd.Next(0, 65535) % 10;
                if (isExist[slotCategories[i]])
                {
                    isExist[slotCategories[i]] = false;
                    break;
                }
                else
                {
                    continue;
                }
            }
        }

        // カウンター
        for (int i = 0; i < 10; )
        {
            // リストからカードを選ぶのに用いるランダムな値
            int rndAnswer = rnd.Next(0, 65535);
            gameContext.Debug.Log("#######Lottery rndAnswer(0-65535) --> " + rndAnswer);

            // 結果
            int lotResult = -1;

            gameContext.Debug.Log("#######Lottery Category(0-9) --> " + slotCategories[0]+ "," + slotCategories[1]+ "," + slotCategories[2]+ "," + slotCategories[3]+ "," + slotCategories[4]+ "," + slotCategories[5]+ "," + slotCategories[6]+ "," + slotCategories[7]+ "," + slotCategories[8]+ "," + slotCategories[9]+ ",");
            // カードカテゴリによって抽選場所を決める
            switch (slotCategories[i])
            {
                // ２：10%：新規
                case 2:
                    // In Standard or Extra mode this list is empty once every card up to
                    // finalCardNo is collected; the slot then yields -1 and is retried.
                    if (newCardIds.Count > 0)
                    {
                        // リストのアイテムで割ってその数を得る
                        lotResult = newCardIds[rndAnswer % newCardIds.Count];
                        gameContext.Debug.Log("#######Lottery lotResult 10% --> " + lotResult);
                        i++;
                    }
                    else
                    {
                        lotResult = -1;
                    }
                    break;

                // ０、１、３、５、６、８、９：70%：開始３ページ
                case 0:
                case 1:
                case 3:
                case 5:
                case 6:
                case 8:
                case 9:
                    // No empty check is needed here: this list holds 36 ids in Standard mode, at
                    // least 84 in Extra and 96 in Complete, so ten distinct ids can always be
                    // found.
                    lotResult = opening3PageCardIds[rndAnswer % opening3PageCardIds.Count];
                    gameContext.Debug.Log("#######Lottery lotResult 70% --> " + lotResult);
                    i++;
                    break;

                // ４、７：20%：開始数ページ
                case 4:
                case 7:
                    if (openingYoungPageCardIds.Count > 0)
                    {
                        lotResult = openingYoungPageCardIds[rndAnswer % openingYoungPageCardIds.Count];
                        gameContext.Debug.Log("#######Lottery lotResult 20% --> " + lotResult);
                        i++;
                    }
                    else
                    {
                        lotResult = -1;
                    }
                    break;
            }

            if (lotResult != -1)
            {
                // 引いた値がユニークかどうかチェック
                bool isUnique = true;
                // The scan covers every earlier pick from any category, so a card that appears in
                // more than one list still cannot be drawn twice.
                for (int u = 0; u < i; u++)
                {
                    if (answer[u] == lotResult)
                    {
                        isUnique = false;
                    }
                }

                if (isUnique)
                {
                    // 引いたカードを抽選結果に格納する
                    answer[i - 1] = lotResult;
                }
                else
                {
                    // Undoing the increment makes the same slot draw again.
                    i--;
                    gameContext.Debug.Log("#######lotResult false one more lottery");
                    failedDrawCount++;
                    // failedDrawCount is shared by all slots and is not reset within a call, so
                    // once it passes 100, every later failure moves its slot to category 0, whose
                    // list is never empty.
                    if (failedDrawCount> 100)
                    {
                        gameContext.Debug.Log("#######lotResult lottery Error!!!!!!");
                        slotCategories[i] = 0;
                    }
                }
            }
            else
            {
                // -1だったらなにかおかしいのでもう一回抽選を行う
                failedDrawCount++;
                if (failedDrawCount > 100)
                {
                    gameContext.Debug.Log("#######lotResult lottery Error!!!!!!");
                    slotCategories[i] = 0;
                }
            }
        }
        gameContext.Debug.Log("#######Lottery answer[] = " + answer[0] + "," + answer[1] + "," + answer[2] + "," + answer[3] + "," + answer[4] + "," + answer[5] + "," + answer[6] + "," + answer[7] + "," + answer[8] + "," + answer[9]);
        return answer;
    }

    private void Init(GameContext gameContext)
    {
        // 新規カードIDを格納したリストを取得
        newCardIds = ReadNewCardIds(gameContext);
        // 開始３ページカードIDを格納したリストを取得
        opening3PageCardIds = ReadOpening3PageCardIds(gameContext);
        foreach (int num in newCardIds)
        {
            gameContext.Debug.Log("######## new card 10% list" + num);
        }

        // 開始ｎページカードIDを格納したリストを取得
        openingYoungPageCardIds = ReadOpeningYoungPageCardIds(gameContext);
    }

    /// <summary>
    /// まだ獲得していないカードのIDを読み込む
    /// </summary>
    /// <returns></returns>
    private List<int> ReadNewCardIds(GameContext gameContext)
    {
        int finalCardNo = GetFinalCardNo(gameContext);
        if (finalCardNo >= MaxCardId) finalCardNo = MaxCardId - 1;

        List<int> newCards = new List<int>(); // 新規カードを格納するリスト

        // カードの情報を取る
        bool[] collectionFlags = gameContext.saveDataManager.LoadCollectionFlags();

        switch (lotMode)
        {
            // 通常の抽選
            case LotMode.Standard:
            case LotMode.Extra:
                for (int cardId = 0; cardId <= finalCardNo; cardId++)
                {
                    if (!collectionFlags[cardId])
                    {
                        newCards.Add(cardId);
                    }
                }
                return newCards;
            // コンプリート
            case LotMode.Complete:
                for (int cardId = 0; cardId <= finalCardNo; cardId++)
                {
                    newCards.Add(cardId);
                }
                return newCards;
            default:
                return null;
        }
    }


    /// <summary>
    ///  開始３ページ
    /// </summary>
    /// <returns></returns>
    private List<int> ReadOpening3PageCardIds(GameContext gameContext)
    {
        int finalCardNo = GetFinalCardNo(gameContext);
    
        if (finalCardNo >= MaxCardId) finalCardNo = MaxCardId - 1;

        List<int> cardIds = new List<int>(); // 抽選対象のカードを格納するリスト

        switch (lotMode)
        {
            // 通常の抽選
            case LotMode.Standard:
                for (int cardId = finalCardNo - 36 + 1; cardId <= finalCardNo; cardId++)
                {
                    cardIds.Add(cardId); 
                }
                return cardIds;
            // ページが少ない場所には最後の抽選では使わず、最初から最後までのリストを返す
            case LotMode.Extra:
                for (int cardId = 0; cardId <= finalCardNo; cardId++)
                {
                    cardIds.Add(cardId);
                }
                return cardIds;
            // コンプリート
            case LotMode.Complete:
                for (int cardId = 0; cardId <= finalCardNo; cardId++)
                {
                    cardIds.Add(cardId);
                }
                return cardIds;
            default:
                return null;
        }
    }

    // 開始数ページ
    private List<int> ReadOpeningYoungPageCardIds(GameContext gameContext)
    {
        int finalCardNo = GetFinalCardNo(gameContext);
        if (finalCardNo >= MaxCardId) finalCardNo = MaxCardId - 1;

        List<int> cardIds = new List<int>(); // 抽選対象のカードを格納するリスト

        switch (lotMode)
        {
            // 通常の抽選
            case LotMode.Standard:
                for (int cardId = finalCardNo - 11; cardId <= finalCardNo; cardId++)
                {
                    cardIds.Add(cardId); 
                }
                return cardIds;
            // 最後のページはカードの枚数が少ないので、最初からのカードを使用させる。
            case LotMode.Extra:
                for (int cardId = 0; cardId <= finalCardNo; cardId++)
                {
                    cardIds.Add(cardId);
                }
                return cardIds;
            // コンプリート
            case LotMode.Complete:
                for (int cardId = 0; cardId <= finalCardNo; cardId++)
                {
                    cardIds.Add(cardId);
                }
                return cardIds;
            default:
                return null;
        }
    }

    /// <summary>
    /// Each block of 12 flags is tested on its own, so a full block counts even if an earlier block
    /// is incomplete. Example: with only cards 12 to 23 collected there are 4 pages and the result
    /// is 47; all eight blocks would give 11 pages, capped to 8, for a result of 95. Flags 0 to 95
    /// are read, so the saved array needs at least 96 entries.
    /// </summary>
    private int GetFinalCardNo(GameContext gameContext)
    {
        bool[] collectionFlags = gameContext.saveDataManager.LoadCollectionFlags();
        int finalPageNo = 3;
        if (collectionFlags[0] && collectionFlags[1] && collectionFlags[2] && collectionFlags[3] &&
             collectionFlags[4] && collectionFlags[5] && collectionFlags[6] && collectionFlags[7] &&
             collectionFlags[8] && collectionFlags[9] && collectionFlags[10] && collectionFlags[11])
        {
            finalPageNo++;
        }
        if (collectionFlags[12] && collectionFlags[13] && collectionFlags[14] && collectionFlags[15] &&
             collectionFlags[16] && collectionFlags[17] && collectionFlags[18] && collectionFlags[19] &&
             collectionFlags[20] && collectionFlags[21] && collectionFlags[22] && collectionFlags[23])
        {
            finalPageNo++;
        }
        if (collectionFlags[24] && collectionFlags[25] && collectionFlags[26] && collectionFlags[27] &&
             collectionFlags[28] && collectionFlags[29] && collectionFlags[30] && collectionFlags[31] &&
             collectionFlags[32] && collectionFlags[33] && collectionFlags[34] && collectionFlags[35])
        {
            finalPageNo++;
        }
        if (collectionFlags[36] && collectionFlags[37] && collectionFlags[38] && collectionFlags[39] &&
             collectionFlags[40] && collectionFlags[41] && collectionFlags[42] && collectionFlags[43] &&
             collectionFlags[44] && collectionFlags[45] && collectionFlags[46] && collectionFlags[47])
        {
            finalPageNo++;
        }
        if (collectionFlags[48] && collectionFlags[49] && collectionFlags[50] && collectionFlags[51] &&
             collectionFlags[52] && collectionFlags[53] && collectionFlags[54] && collectionFlags[55] &&
             collectionFlags[56] && collectionFlags[57] && collectionFlags[58] && collectionFlags[59])
        {
            finalPageNo++;
        }
        if (collectionFlags[60] && collectionFlags[61] && collectionFlags[62] && collectionFlags[63] &&
             collectionFlags[64] && collectionFlags[65] && collectionFlags[66] && collectionFlags[67] &&
             collectionFlags[68] && collectionFlags[69] && collectionFlags[70] && collectionFlags[71])
        {
            finalPageNo++;
        }
        if (collectionFlags[72] && collectionFlags[73] && collectionFlags[74] && collectionFlags[75] &&
             collectionFlags[76] && collectionFlags[77] && collectionFlags[78] && collectionFlags[79] &&
             collectionFlags[80] && collectionFlags[81] && collectionFlags[82] && collectionFlags[83])
        {
            finalPageNo++;
        }
        if (collectionFlags[84] && collectionFlags[85] && collectionFlags[86] && collectionFlags[87] &&
             collectionFlags[88] && collectionFlags[89] && collectionFlags[90] && collectionFlags[91] &&
             collectionFlags[92] && collectionFlags[93] && collectionFlags[94] && collectionFlags[95])
        {
            finalPageNo++;
        }
        if (finalPageNo > 8)
        {
            finalPageNo = 8;
        }
        return finalPageNo * 12 - 1;
    }

    /// <summary>
    /// Counting starts at zero, so this returns true only when all eight blocks, that is all 96
    /// flags, are set.
    /// </summary>
    private bool isComplete(GameContext gameContext)
    {
        // カードの情報を取る
        bool[] collectionFlags = gameContext.saveDataManager.LoadCollectionFlags();
        int finalPageNo = 0;
        if (collectionFlags[0] && collectionFlags[1] && collectionFlags[2] && collectionFlags[3] &&
             collectionFlags[4] && collectionFlags[5] && collectionFlags[6] && collectionFlags[7] &&
             collectionFlags[8] && collectionFlags[9] && collectionFlags[10] && collectionFlags[11])
        {
            finalPageNo++;
        }
        if (collectionFlags[12] && collectionFlags[13] && collectionFlags[14] && collectionFlags[15] &&
             collectionFlags[16] && collectionFlags[17] && collectionFlags[18] && collectionFlags[19] &&
             collectionFlags[20] && collectionFlags[21] && collectionFlags[22] && collectionFlags[23])
        {
            finalPageNo++;
        }
        if (collectionFlags[24] && collectionFlags[25] && collectionFlags[26] && collectionFlags[27] &&
             collectionFlags[28] && collectionFlags[29] && collectionFlags[30] && collectionFlags[31] &&
             collectionFlags[32] && collectionFlags[33] && collectionFlags[34] && collectionFlags[35])
        {
            finalPageNo++;
        }
        if (collectionFlags[36] && collectionFlags[37] && collectionFlags[38] && collectionFlags[39] &&
             collectionFlags[40] && collectionFlags[41] && collectionFlags[42] && collectionFlags[43] &&
             collectionFlags[44] && collectionFlags[45] && collectionFlags[46] && collectionFlags[47])
        {
            finalPageNo++;
        }
        if (collectionFlags[48] && collectionFlags[49] && collectionFlags[50] && collectionFlags[51] &&
             collectionFlags[52] && collectionFlags[53] && collectionFlags[54] && collectionFlags[55] &&
             collectionFlags[56] && collectionFlags[57] && collectionFlags[58] && collectionFlags[59])
        {
            finalPageNo++;
        }
        if (collectionFlags[60] && collectionFlags[61] && collectionFlags[62] && collectionFlags[63] &&
             collectionFlags[64] && collectionFlags[65] && collectionFlags[66] && collectionFlags[67] &&
             collectionFlags[68] && collectionFlags[69] && collectionFlags[70] && collectionFlags[71])
        {
            finalPageNo++;
        }
        if (collectionFlags[72] && collectionFlags[73] && collectionFlags[74] && collectionFlags[75] &&
             collectionFlags[76] && collectionFlags[77] && collectionFlags[78] && collectionFlags[79] &&
             collectionFlags[80] && collectionFlags[81] && collectionFlags[82] && collectionFlags[83])
        {
            finalPageNo++;
        }
        if (collectionFlags[84] && collectionFlags[85] && collectionFlags[86] && collectionFlags[87] &&
             collectionFlags[88] && collectionFlags[89] && collectionFlags[90] && collectionFlags[91] &&
             collectionFlags[92] && collectionFlags[93] && collectionFlags[94] && collectionFlags[95])
        {
            finalPageNo++;
        }
        if (finalPageNo == 8)
        {
            return true;
        }
        return false;
    }
}
