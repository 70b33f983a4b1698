/*
 * Carries out the table's betting actions on local state. The placing actions (single, group, row
 * or column, random, double and rebet) check playstatus, validate against balance and per-seat
 * limits, then move chips between balance and inPlay and update the seat dictionaries and button
 * displays through UpdateChipsOnSeat or OnUndo. The validators throw NotEnoughCoinsException or
 * MaxLimitReachedException; the actions catch these and pass them to onError, which the button
 * handlers set to OnError. In this file only SendAllBetRequest sends to the server; it snapshots
 * the stakes into previousBet and previousGroupBet, which SendRebetRequest later replays.
 */
using Galnevio;
using GameUtils;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
    public partial class GameJoker : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// Takes lastBet chips back off one seat or, with Group true, one group key: balance and
        /// inPlay move first, then for a positive lastBet the stake is reduced and the button
        /// redrawn. Example: a seat holding 30 with lastBet 10 is left with 20, and 10 returns to
        /// the balance. With a positive lastBet the key must already be in the chosen dictionary,
        /// or the indexer throws KeyNotFoundException.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat,bool Group=false)
        {


            SFSObject obj = new SFSObject();
            obj.PutText("seatno", seat);
            obj.PutInt("lastbet", lastBet);
            obj.PutUtfString("cmd", "clrsb");

            // Balance and inPlay move even when lastBet is 0 or less; in that case nothing else
            // changes.
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            if (lastBet > 0)
            {
                if (Group)
                {
                    // Group stakes are looked up by the same seat key that SendGroupBetRequest
                    // stored.
                    int _value = groupBetDict[seat];
                    Debug.Log(_value+" netCHip"+seat+" "+groupBetDict[seat]);
                    _value -= lastBet;
                    groupBetDict[seat] = _value;
                    OnUndo(seat, _value);
                }
                else
                {
                    int _value = seatBetDict[seat];
                    _value -= lastBet;
                    seatBetDict[seat] = _value;
                    OnUndo(seat, _value);
                }
            }
        }

        /// <summary>
        /// Takes back a list of per-seat bets, each with "bet" and "seat" fields: each seat's stake
        /// drops by its bet, the sum returns from inPlay to the balance, and the group totals are
        /// refreshed. Each seat must already be in seatBetDict.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            SFSObject obj = new SFSObject();
            int prevBet = 0;
            obj.PutSFSArray("undobets", betArray);
            obj.PutUtfString("cmd", "clrmb");
            int prevRandBets = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject sfsObj in betArray)
                {
                    int bet = sfsObj.GetInt("bet");
                    string seatNo = sfsObj.GetText("seat");
                    prevRandBets += bet;
                    prevBet = seatBetDict[seatNo];
                    prevBet -= bet;
                    seatBetDict[seatNo] = prevBet;
                    OnUndo(seatNo, prevBet);
                }
            }
            balance += prevRandBets;
            inPlay -= prevRandBets;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            UpdateTotalBalanceGroup();
            // Clear and Double are disabled only when no seat key remains; reduced stakes keep
            // their keys even at 0.
            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
        }

        /// <summary>
        /// Empties the board while betting is open. A plain clear returns inPlay to the balance;
        /// betClr true, used after a ticket is sent, drops inPlay without a refund. Example:
        /// balance 100 and inPlay 40 give 140 on a plain clear, and the balance stays 100 with
        /// betClr.
        /// </summary>
        public void SendClearRequest(bool betClr = false)
        {
            if (playstatus)
            {
                if (betClr)
                {

                }
                else
                {
                    balance += inPlay;
                }
                inPlay = 0;
                UpdatePlayForChips(inPlay);
                UpdateBalance(balance);
                ClearGroupButtonValue();
                Clear();
            }
        }

        /// <summary>
        /// Doubles as many stakes as the balance covers, seats first and then groups, in dictionary
        /// order. A stake is eligible while the running total of stakes, including it, is within
        /// the balance; an eligible stake that stays at or under 10000 when doubled is doubled and
        /// charged once more. Example: balance 100 and stakes 40, 50, 30 give running totals 40,
        /// 90, 120, so the first two are doubled and 90 is charged.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    // ValidateDoubleBet throws first when no stake is affordable, so the loops
                    // below run only when at least one stake qualifies.
                    ValidateDoubleBet();
                    SFSObject dobObj = new SFSObject();
                    dobObj.PutUtfString("cmd", "double");
                    int chipsRequired = 0;
                    List<string> seatsWithChips = new List<string>();
                    foreach (KeyValuePair<string, int> betSeat in seatBetDict)
                    {
                        chipsRequired += betSeat.Value;
                        if (chipsRequired <= balance)
                        {
                            seatsWithChips.Add(betSeat.Key);
                        }
                    }
                    foreach (KeyValuePair<string, int> betSeat in groupBetDict)
                    {
                        chipsRequired += betSeat.Value;
                        if (chipsRequired <= balance)
                        {
                            seatsWithChips.Add(betSeat.Key);
                        }
                    }
                    
                    int totalChipCount = 0;
                    bool limitReached = false;
                    foreach (string seatNo in seatsWithChips)
                    {
                        bool limitExceeds = false;
                        int seatBet = 0;
                        if (seatBetDict.ContainsKey(seatNo))
                        {
                            seatBet = seatBetDict[seatNo];
                        }
                        else
                        {
                            seatBet = groupBetDict[seatNo];
                        }
                        int finalDoubleBet = seatBet * 2;

                        // Doubling past 10000 skips that seat and flags the limit message instead
                        // of throwing.
                        if (finalDoubleBet > 10000)
                        {
                            limitExceeds = true;
                        }
                        if (!limitExceeds)
                        {
                            UpdateChipsOnSeat(seatNo, finalDoubleBet);
                            // Keys in the fixed group set are written to groupBetDict and all
                            // others to seatBetDict.
                            if (isGroupKey(seatNo))
                            {
                                groupBetDict[seatNo] = finalDoubleBet;
                            }
                            else
                            {
                                seatBetDict[seatNo] = finalDoubleBet;
                            }
                            // totalChipCount adds the old stake, which is the extra chips the
                            // doubling costs.
                            totalChipCount += seatBet;
                        }
                        else
                        {
                            limitReached = limitExceeds;
                        }
                    }
                    Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                    // Both messages use the status line, so when both apply, the limit message
                    // written second is the one shown.
                    if(chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }
                    if (limitReached)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }
                    balance -= totalChipCount;
                    inPlay += totalChipCount;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    UpdateTotalBalanceGroup();
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Recognises the seven fixed two-letter keys below as group keys; any other key, a seat
        /// number included, is not one.
        /// </summary>
        bool isGroupKey(string key)
        {
            bool isGroup = false;

            if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
            {
                isGroup = true;
            }
            else
            {
                isGroup = false;
            }
            return isGroup;
        }

        /// <summary>
        /// Places curChip on one seat: after validation the chips move from balance to inPlay and
        /// the seat's stake grows, so two bets of 10 on "23" leave seatBetDict["23"] at 20.
        /// Failures reach onError and change nothing.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int betAmount = curChip;

                    // Validation runs before any state changes, so an exception leaves balance,
                    // inPlay and the dictionaries untouched.
                    ValidateSingleBet(betAmount, seat);

                    inPlay += betAmount;
                    balance -= betAmount;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    int prevBetAmount = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevBetAmount = seatBetDict[seat];
                    }
                    prevBetAmount += betAmount;
                    seatBetDict[seat] = prevBetAmount;

                    UpdateChipsOnSeat(seat, prevBetAmount);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Works like SendBetRequest, but the stake goes into groupBetDict under seat while the
        /// chip display is updated on the object named GroupName. Validation passes groupB true, so
        /// the existing group stake counts towards the limit.
        /// </summary>
        public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);

            if (playstatus)
            {
                try
                {

                    int betAmount = curChip;

                    ValidateSingleBet(curChip, seat, true);
                    
                    inPlay += betAmount;
                    balance -= betAmount;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    int prevBetAmount = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        prevBetAmount = groupBetDict[seat];
                    }
                    prevBetAmount += betAmount;
                    groupBetDict[seat] = prevBetAmount;

                    UpdateChipsOnSeat(GroupName, prevBetAmount);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Places curChip on each seat connected to the group button named name, after
        /// ValidateMultiBet checks the affected seats. Besides the stakes, it updates the button's
        /// bet counter and chip history and, on the group most recently attached to each seat, the
        /// counter for that seat's digit.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int betAmount = 0;

                    ISFSArray groupBetsArray = new SFSArray(); int betSecAmount = curChip;
                    // ValidateMultiBet runs before the counters and stakes change; the group and
                    // every connected seat must be active objects, because the Find results are
                    // used without null checks.
                    ValidateMultiBet(section, row, tab, name);


                    GroupButtonJJ groupButton = GameObject.Find(name).GetComponent<GroupButtonJJ>();
                    groupButton.GroupbetCount++;

                    groupButton.chipValueHistory.Add(curChip);

                    foreach (string seat in groupButton.ConnectButtons)
                    {
                        ButtonJJ butJJ = GameObject.Find(seat).GetComponent<ButtonJJ>();

                        butJJ.groupBetCount++;

                        butJJ.parentName.Add(name);

                        butJJ.lastbetGroup = row;
                        if (butJJ.lastbetGroup)
                        {
                            // A row bet counts the seat under its first digit and a column bet
                            // under its second: for seat "21" that is index 2 on a row and index 1
                            // on a column.
                            GameObject.Find(butJJ.parentName[butJJ.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(butJJ.name.Substring(0, 1))]++;
                        }
                        else
                        {
                            GameObject.Find(butJJ.parentName[butJJ.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(butJJ.name.Substring(1, 1))]++;
                        }


                        // Each seat gets curChip added to its current stake, and betAmount sums
                        // one curChip per connected seat, so four seats at 10 cost 40.
                        betSecAmount = curChip;
                        if (seatBetDict.ContainsKey(seat))
                        {
                            betSecAmount += seatBetDict[seat];
                        }
                        UpdateChipsOnSeat(seat, betSecAmount);
                        seatBetDict[seat] = betSecAmount;

                        betAmount += curChip;
                    }

                    balance -= betAmount;

                    inPlay += betAmount;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    UpdateTotalBalanceGroup();
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Sends the board as one ticket. The board is first snapshotted into previousBet and
        /// previousGroupBet, and the old snapshot is cleared only when there is something new. Seat
        /// stakes become entries with group_id GRP1 and a one-seat list; each group stake becomes
        /// an entry named GRP plus the number of connected seats, such as GRP4, listing all of
        /// them. Each entry carries its stake as "bet", and the array goes out under the
        /// "PRINTER_BET" extension.
        /// </summary>
        public void SendAllBetRequest()
        {
            if (seatBetDict.Count > 0 || groupBetDict.Count > 0)
            {
                previousBet.Clear();
                previousGroupBet.Clear();
            }
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                EnablePlayButton(ButtonType.BET, false);
                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    previousBet.Add(entry.Key, entry.Value);
                }
            }
            if (groupBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                EnablePlayButton(ButtonType.BET, false);
                foreach (KeyValuePair<string, int> entry in groupBetDict)
                {
                    previousGroupBet.Add(entry.Key, entry.Value);
                }
            }

            Debug.Log(groupBetDict.Count+" g s "+seatBetDict.Count);
            ISFSArray newBet = new SFSArray();

            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);

            // Entry order follows dictionary enumeration: seat stakes first, then group stakes.
            foreach (var v in seatBetDict)
            {
                SFSObject newBetObj = new SFSObject();
                SFSObject seatObj = new SFSObject();
                seatObj.PutText("seat", v.Key);

                ISFSArray array = new SFSArray();
                newBetObj.PutText("group_id", "GRP1");

                array.AddSFSObject(seatObj);
                newBetObj.PutSFSArray("seats", array);

                newBetObj.PutInt("bet", v.Value);
                newBet.AddSFSObject(newBetObj);
            }
            if (groupBetDict.Count > 0)
            {
                foreach (var v in groupBetDict)
                {
                    GroupButtonJJ groupButton = GameObject.Find(v.Key).GetComponent<GroupButtonJJ>();
                    SFSObject mainGrpObj = new SFSObject();

                    ISFSArray subGrpObj = new SFSArray();
                    mainGrpObj.PutText("group_id", "GRP" + groupButton.ConnectButtons.Length);
                    foreach (string seat in groupButton.ConnectButtons)
                    {
                        SFSObject seatObj = new SFSObject();

                        seatObj.PutText("seat", seat);
                        subGrpObj.AddSFSObject(seatObj);
                    }
                    mainGrpObj.PutSFSArray("seats", subGrpObj);
                    mainGrpObj.PutInt("bet", v.Value);
                    newBet.AddSFSObject(mainGrpObj);

                }
            }
                    SFSObject obj = new SFSObject();
                    obj.PutSFSArray("bets",newBet);
                    obj.PutUtfString("cmd", "bet");
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", obj);
                    
                
        }

        /// <summary>
        /// Replaces this section's earlier stakes with the generated random bets. The earlier seats
        /// are removed and redrawn empty, their total prevRandBets returns to the balance, and each
        /// new bet within its seat-length limit is placed and charged; bets over the limit are
        /// skipped and trigger the limit message.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus)
            {
                // Earlier stakes are cleared only when at least one new bet was generated.
                if (betArray.Count > 0)
                {
                    foreach (var v in prevBetSeatList)
                    {
                        seatBetDict.Remove(v);
                        UpdateChipsOnSeat(v, 0);
                    }
                }

                SFSObject obj = new SFSObject();
                obj.PutSFSArray("bets", betArray);
                obj.PutInt("section", section);
                obj.PutInt("tab_index", tripleBetTabIndex);
                obj.PutUtfString("cmd", "randomBet");

                balance += prevRandBets;
                inPlay -= prevRandBets;
                int chipSum = 0;
                bool limitReached = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject sfsObj in betArray)
                    {
                        bool limitExceeds = false;
                        int bet = sfsObj.GetInt("bet");
                        string seatNo = sfsObj.GetText("seat");
                        // Seat length picks the limit: "7" uses singleBetLimit, "07"
                        // doubleBetLimit and "007" tripleBetLimit; other lengths get no limit
                        // check.
                        switch (seatNo.Length)
                        {
                            case 1:
                                if (bet > singleBetLimit)
                                {
                                    limitExceeds = true;
                                }
                                break;
                            case 2:
                                if (bet > doubleBetLimit)
                                {
                                    limitExceeds = true;
                                }
                                break;
                            case 3:
                                if (bet > tripleBetLimit)
                                {
                                    limitExceeds = true;
                                }
                                break;
                        }
                        if (!limitExceeds)
                        {
                            // The new bet overwrites the seat rather than adding to it, since any
                            // old stake on a seat of this section was refunded above.
                            seatBetDict[seatNo] = bet;
                            UpdateChipsOnSeat(seatNo, bet);
                            chipSum += bet;
                        }
                        else
                        {
                            limitReached = limitExceeds;
                        }
                    }
                }

                balance -= chipSum;
                inPlay += chipSum;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                if (limitReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Swaps the current board for the snapshot: each current stake is zeroed on screen and
        /// refunded, both dictionaries are emptied, and the snapshot stakes are placed and charged.
        /// Example: balance 50, current stakes of 30 and a snapshot of 70 give 80 after the refund
        /// and 10 after rebetting. Repeat is then disabled.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    // ValidateRebet throws before anything changes when the snapshot is
                    // unaffordable.
                    ValidateRebet();
                    int prevBet = 0;
                    int chipsNeeded = 0;
                    List<string> seatNoList = new List<string>();
                    List<string> groupKeyCleared = new List<string>();

                    ValidateRebet();
                    foreach (KeyValuePair<string, int> chipSeat in seatBetDict)
                    {
                        prevBet += chipSeat.Value;
                        seatNoList.Add(chipSeat.Key);
                    }
                    // Seat keys are copied to a list first, because changing a dictionary while
                    // enumerating it can throw.
                    foreach (string seatNo in seatNoList)
                    {
                        seatBetDict[seatNo] = 0;
                        UpdateChipsOnSeat(seatNo, 0);
                    }

                    groupKeyCleared = new List<string>();
                    foreach (KeyValuePair<string, int> seatGroup in groupBetDict)
                    {
                        prevBet += seatGroup.Value;
                        groupKeyCleared.Add(seatGroup.Key);
                    }
                    foreach (string seatNo in groupKeyCleared)
                    {
                        groupBetDict[seatNo] = 0;
                        UpdateChipsOnSeat(seatNo, 0);
                    }
                    balance += prevBet;
                    inPlay -= prevBet;
                    seatBetDict.Clear();
                    groupBetDict.Clear();
                    foreach (KeyValuePair<string, int> chipSeat in previousBet)
                    {
                        int amount = chipSeat.Value;
                        string seatNo = chipSeat.Key;
                        UpdateChipsOnSeat(seatNo, amount);
                        seatBetDict[seatNo] = amount;
                        chipsNeeded += amount;
                    }

                    foreach (KeyValuePair<string, int> seatGrp in previousGroupBet)
                    {
                        int amount = seatGrp.Value;
                        string seatNo = seatGrp.Key;
                        UpdateChipsOnSeat(seatNo, amount);
                        groupBetDict[seatNo] = amount;
                        chipsNeeded += amount;
                    }

                    balance -= chipsNeeded;
                    inPlay += chipsNeeded;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    EnablePlayButton(ButtonType.REPEAT, false);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }


        /// <summary>
        /// Checks one more chip of size bet on seat: the bet alone must not exceed the balance, and
        /// the seat's resulting stake, including the group stake when groupB is set, must stay
        /// within the game's limit of 10000, or 5000 for RT1. Example: a JJ1 seat holding 9800 plus
        /// a bet of 500 reaches 10300 and throws MaxLimitReachedException.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            int totalBet = bet;
            if (totalBet > balance)
            {
                throw new NotEnoughCoinsException();
            }

            // A seat absent from seatBetDict counts as 0.
            if (seatBetDict.ContainsKey(seat))
            {
                totalBet += seatBetDict[seat];
            }
            if (groupB && groupBetDict.ContainsKey(seat))
            {
                totalBet += groupBetDict[seat];
            }

            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ2:
                case GameType.GameJJ3:
                case GameType.GameJJ1:
                    if (totalBet > 10000)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case GameType.Game52C:
                    if (totalBet > 10000)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;

                case GameType.Game16C:
                    if (totalBet > 10000)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;

                case GameType.RT1:
                    if (totalBet > 5000)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                default:
                        // For other game types the seat length picks the limit: one character uses
                        // singleBetLimit, two doubleBetLimit, three tripleBetLimit; other lengths
                        // pass.
                        switch (seat.Length)
                        {
                            case 1:
                                if (totalBet > singleBetLimit)
                                {
                                    throw new MaxLimitReachedException();
                                }
                                break;
                            case 2:
                                if (totalBet > doubleBetLimit)
                                {
                                    throw new MaxLimitReachedException();
                                }
                                break;
                            case 3:
                                if (totalBet > tripleBetLimit)
                                {
                                    throw new MaxLimitReachedException();
                                }
                                break;
                        }

                    break;
            }
        }

        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int bet = curChip * 5;
            if (bet > balance)
            {
                throw new NotEnoughCoinsException();
            }
            
            List<string> slots = new List<string>();
            slots.Clear();

            for (int i = 0; i < 10; i++)
            {
                string num = null;
                if (name == "E")
                {
                    num = i.ToString();
                    slots.Add(num);
                }
                else
                {
                    num = i.ToString();
                    slots.Add(num);
                }
            }

            foreach (string numSlot in slots)
            {
                int button_numValue = curChip;
                try
                {
                    ValidateSingleBet(button_numValue, numSlot);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        /// <summary>
        /// Checks a row or column bet before SendBetArrayRequest places it. For JJ1 to JJ3 and 16C,
        /// a row covers three seats built as digit i followed by tab, so tab 3 checks "03", "13"
        /// and "23"; a column covers four seats of tab followed by i, so tab 2 checks "20" to "23".
        /// Other types check ten seats of section 2 or 3 built from the number in name.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int bet = curChip * 10;
            string seatNo = null;
            switch (UIManager.Instance.gameType)
            {
                default:
                    {
                        if (bet > balance)
                        {
                            throw new NotEnoughCoinsException();
                        }

                        // For section 2, a row name "4" gives "40" to "49" and a column gives
                        // "04", "14" up to "94"; section 3 adds tab * 100, so tab 2 with row "4"
                        // gives "240" to "249".
                        for (int i = 0; i < 10; i++)
                        {
                            int button_numValue = curChip;
                            seatNo = null;
                            if (row)
                            {
                                if (section == 2)
                                {
                                    seatNo = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                                }
                                else if (section == 3)
                                {
                                    int idxStart = tab == 0 ? 0 : (tab * 100);
                                    seatNo = (idxStart + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                                }
                            }
                            else
                            {
                                if (section == 2)
                                {
                                    seatNo = ((i * 10) + Convert.ToInt32(name)).ToString("D2");
                                }
                                else if (section == 3)
                                {
                                    int idxStart = tab == 0 ? 0 : (tab * 100);
                                    seatNo = (idxStart + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
                                }
                            }
                            try
                            {
                                ValidateSingleBet(button_numValue, seatNo);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }
                    break;
                case GameType.GameJJ1:
                case GameType.GameJJ2:
                case GameType.GameJJ3:
                    if (row)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            bet = curChip * 3;
                            // The balance check covers the whole row at once, three chips, and
                            // repeats on each pass with the same result.
                            if (bet > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seatNo = i + "" + tab;
                            try
                            {
                                ValidateSingleBet(curChip, seatNo);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            bet = curChip * 4;
                            if (bet > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seatNo = tab + "" + i;
                            try
                            {
                                ValidateSingleBet(curChip, seatNo);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }
                    break;
                case GameType.Game16C:
                        if (row)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                bet = curChip * 3;
                                if (bet > balance)
                                {
                                    throw new NotEnoughCoinsException();
                                }
                                seatNo = i + "" + tab;
                                try
                                {
                                    ValidateSingleBet(curChip, seatNo);
                                }
                                catch (Exception e)
                                {
                                    Debug.Log(e.ToString());
                                    throw e;
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                bet = curChip * 4;
                                if (bet > balance)
                                {
                                    throw new NotEnoughCoinsException();
                                }
                                seatNo = tab + "" + i;
                                try
                                {
                                    ValidateSingleBet(curChip, seatNo);
                                }
                                catch (Exception e)
                                {
                                    Debug.Log(e.ToString());
                                    throw e;
                                }
                            }
                        }

                    break;
            }
        }

        /// <summary>
        /// Fails with NotEnoughCoinsException when not even one of randBetChip random seats is
        /// affordable. The section's slot list is copied, and chips already on those slots count as
        /// available because the random bet refunds them. Example: curChip 10, balance 25, nothing
        /// staked and 4 seats give running totals 10, 20, 30, 40, so two fit and the check passes.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> slots = null;
            List<string> randSeatNoList = new List<string>();

            int idxStart = 0;
            int idxEnd = 0;
            if (section == 1)
            {
                idxStart = 0;
                idxEnd = this.section1Slots.Count;
                slots = new List<string>(this.section1Slots);
            }
            else if (section == 2)
            {
                idxStart = 0;
                idxEnd = section2Slots.Count;
                slots = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                // Section 3 uses only the hundred seats of the selected tab: tab 1 gives indices
                // 100 to 199.
                idxStart = tripleBetTabIndex * 100;
                idxEnd = (tripleBetTabIndex + 1) * 100;
                slots = new List<string>();
                for (int i = idxStart; i < idxEnd; i++)
                {
                    slots.Add(section3Slots[i] + "");
                }
            }
            else if (section == 4)
            {
                idxStart = 0;
                idxEnd = section4Slots.Count;
                slots = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                idxStart = 0;
                idxEnd = section5Slots.Count;
                slots = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                idxStart = 0;
                idxEnd = section6Slots.Count;
                slots = new List<string>(section6Slots);
            }

            // prevBet sums stakes already on this section's seats; GenRandomBet refunds them, so
            // they count towards what can be spent.
            int prevBet = 0;
            foreach (var v in slots)
            {
                if (seatBetDict.ContainsKey(v))
                {
                    prevBet += seatBetDict[v];
                }
            }

            // Draws distinct seats by removing each pick from the copy; randBetChip must not
            // exceed the section's slot count.
            for (int i = 0; i < randBetChip; i++)
            {
                int a = UnityEngine.Random.Range(0, slots.Count);
                string seatNumber = slots[a];
                randSeatNoList.Add(seatNumber);
                slots.Remove(seatNumber);
            }

            int totBetChip = 0;
            int getSeat = 0;
            foreach (string randSeatNo in randSeatNoList)
            {
                totBetChip += curChip;
                if (totBetChip <= balance + prevBet)
                {
                    getSeat++;
                }
            }

            if (getSeat <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Throws NotEnoughCoinsException when no stake can be doubled: with both dictionaries
        /// empty, or, with non-negative stakes, when the first stake alone exceeds the balance,
        /// since the running total then only grows.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int totalBetSize = 0;
            List<string> seats = new List<string>();
            foreach (KeyValuePair<string, int> betSeat in seatBetDict)
            {
                totalBetSize += betSeat.Value;
                if (totalBetSize <= balance)
                {
                    seats.Add(betSeat.Key);
                }

            }
            foreach (KeyValuePair<string, int> betSeat in groupBetDict)
            {
                totalBetSize += betSeat.Value;
                if (totalBetSize <= balance)
                {
                    seats.Add(betSeat.Key);
                }

            }
            if (seats.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }
        /// <summary>
        /// Throws NotEnoughCoinsException when the snapshot costs more than the balance plus the
        /// current stakes that SendRebetRequest refunds first. Example: a snapshot of 70 with
        /// balance 30 and current stakes of 30 fails, because 70 &gt; 60.
        /// </summary>
        public void ValidateRebet()
        {
            int totBetSize = 0;
            foreach (KeyValuePair<string, int> betSeat in seatBetDict)
            {
                totBetSize += betSeat.Value;
            }
            int prevBet = 0;
            foreach (KeyValuePair<string, int> chipSeat in previousBet)
            {
                prevBet += chipSeat.Value;
            }

            foreach (KeyValuePair<string, int> grpSeat in groupBetDict)
            {
                totBetSize += grpSeat.Value;
            }
            foreach (KeyValuePair<string, int> grpSeat in previousGroupBet)
            {
                prevBet += grpSeat.Value;
            }
            if (prevBet > balance + totBetSize)
            {
                throw new NotEnoughCoinsException();
            }
        }

    }
}
