/*
 * Turns a game-history record into a plain-text ticket and prints it through System.Drawing
 * printing, with a Code 128 barcode of the ticket ID under the text. CreateData picks the info,
 * body and footer lines from the print type and the current game type. It lays bets out in
 * space-padded columns with the spacing helpers, and it turns seat codes into card, roulette or
 * group labels with the *ResultProcess methods. CreateFile joins the parts, renders the barcode
 * and calls Print, and pd_PrintPage then pulls lines from the shared streamDataReader, so that
 * reader and barcodeReader must be set before Print is called. CreateReportData prints any given
 * text the same way through pd_PrintReportPage, without a barcode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using UnityEngine;
using OnBarcode.Barcode;
using System.IO;
using System.Linq;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;

namespace PrinterComponents {
    public class PrinterJob : MonoBehaviour   
    {
        /// <summary>
        /// Holds the TEMP folder path with a trailing backslash once Start has run; if TEMP is
        /// unset the concatenation leaves just the backslash.
        /// </summary>
        String pathToDownload;  
        /// <summary>
        /// Reader over the text being printed. CreateFile or CreateReportData assigns it just
        /// before Print, and the page handlers consume it line by line, so its position carries
        /// over from one page to the next.
        /// </summary>
        private StreamReader streamDataReader;
        /// <summary>
        /// Wraps the barcode image bytes built in CreateFile; pd_PrintPage decodes its BaseStream
        /// after the last text line.
        /// </summary>
        private StreamReader barcodeReader;
        /// <summary>
        /// Print type of the most recent CreateFile call; it chooses whether the ticket ID line is
        /// added.
        /// </summary>
        private PrintType printType;
        /// <summary>
        /// Font shared by the page handlers; each handler rebuilds it at the start of a page and
        /// again between lines.
        /// </summary>
        Font printFont;

        /// <summary>
        /// Unity calls Start once before the component's first frame update, so pathToDownload is
        /// null until then.
        /// </summary>
        private void Start() {
            pathToDownload = Environment.GetEnvironmentVariable("TEMP") + "\\";
        }

        /// <summary>
        /// Parses a seat number for sorting. TryParse leaves 0 on failure, so empty, null or
        /// non-numeric seats sort as 0 instead of throwing; for example, "12" gives 12 and "A1"
        /// gives 0.
        /// </summary>
        private static int parseInt(string data)
        {
            int result;
            int.TryParse(data, out result);
            return result;
        }

        /// <summary>
        /// Padding after a seat or chip value in the three-column bet table. A length of 1 gets 7
        /// spaces, 2 gets 6, 3 gets 4, 4 gets 2 and 5 gets none. Any other length, including 0 or 6
        /// and up, also gets none, so a longer value pushes the rest of its line to the right.
        /// </summary>
        private static string spacing(int length)
        {
            string x = string.Empty;

            switch (length)
            {
                case 1: x = "       "; break;
                case 2: x = "      "; break;
                case 3: x = "    "; break;
                case 4: x = "  "; break;
                case 5: x = ""; break;
            }

            return x;
        }

        /// <summary>
        /// Padding between a roulette group label and its points. Exact labels from RTResultProcess
        /// such as "Red" take their own case (32 spaces) even though default is written first,
        /// because a string switch uses default only when no case matches. Other labels are padded
        /// by length: "3 Row" (5 characters) gets 29 and "1,2" (3) gets 33. Empty labels and labels
        /// over 17 characters get no padding, and a null label would throw on Length.
        /// </summary>
        private string groupBetSpacingRT(string label)
        {
            string x = string.Empty;
            switch (label)
            {
                default:
                    {
                        switch (label.Length)
                        {

                            case 1: x = new string(' ', 37); break;
                            case 2: x = new string(' ', 35); break;
                            case 3: x = new string(' ', 33); break;
                            case 4: x = new string(' ', 31); break;
                            case 5: x = new string(' ', 29); break;
                            case 6: x = new string(' ', 29); break;
                            case 7: x = new string(' ', 27); break;
                            case 8: x = new string(' ', 25); break;
                            case 9: x = new string(' ', 24); break;
                            case 10: x = new string(' ', 23); break;
                            case 11: x = new string(' ', 20); break;
                            case 12: x = new string(' ', 20); break;
                            case 13: x = new string(' ', 18); break;
                            case 14: x = new string(' ', 16); break;
                            case 15: x = new string(' ', 15); break;
                            case 16: x = new string(' ', 13); break;
                            case 17: x = new string(' ', 11); break;
                        }
                    }
                    
                    break;

                case "Column": x = new string(' ', 26); break;
                case "Row": x = new string(' ', 31); break;
                case "1 - 18": x = new string(' ', 29); break;
                case "19 - 36": x = new string(' ', 27); break;
                case "Red": x = new string(' ', 32); break;
                case "Black": x = new string(' ', 29); break;
                case "Odd": x = new string(' ', 31); break;
                case "Even": x = new string(' ', 30); break;
            }
            return x;
        }

        /// <summary>
        /// Padding after a card label from JJResultProcess, JJ16ResultProcess or JJ24ResultProcess.
        /// Two-letter labels get 10 spaces, except queens, which get 9, and the three-character
        /// "10" labels get 8. Any unlisted label, including the empty string, gets no padding.
        /// </summary>
        private string groupSpacing(string label)
        {
            string x = string.Empty;

            switch (label)
            {
                case "JH":
                case "JS":
                case "JD":
                case "JC": x = "          "; break;

                case "AK":
                case "AQ":
                case "AJ":
                case "AH":
                case "AC":
                case "AS":
                case "AD": x = "          "; break;

                case "QH":
                case "QS":
                case "QD":
                case "QC": x = "         "; break;

                case "KH":
                case "KS":
                case "KD":
                case "KC": x = "          "; break;

                case "10H":
                case "10S":
                case "10D":
                case "10C": x = "        "; break;

                case "9H":
                case "9S":
                case "9D":
                case "9C": x = "          "; break;

            }
            return x;
        }

        /// <summary>
        /// Padding after a 52-card label from JJ52ResultProcess, whose labels put the suit first
        /// (for example "SJ"). Jacks and unlisted labels get 12 spaces, queens, kings and aces get
        /// 11, and tens get 10 because "S10" is one character longer. The switch always replaces
        /// the initial value.
        /// </summary>
        private string groupSpacing52(string label)
        {
            string x = "           ";

            switch (label)
            {
                case "HJ":
                case "SJ":
                case "DJ":
                case "CJ": x = "            "; break;

                case "HQ":
                case "SQ":
                case "DQ":
                case "CQ": x = "           "; break;
                case "HK":
                case "SK":
                case "DK":
                case "CK": x = "           "; break;

                case "HA":
                case "SA":
                case "DA":
                case "CA": x = "           "; break;

                case "H10":
                case "S10":
                case "D10":
                case "C10": x = "          "; break;

                default: x = "            "; break;
            }
            return x;
        }

        /// <summary>
        /// Padding after a chip amount in the two-column group table, chosen by the amount's digit
        /// count. Counts 1 to 5, 8, 9 and 11 have entries; any other count, such as 6, 7 or 10,
        /// gets no padding.
        /// </summary>
        private string groupBetSpacing(int length)
        {
            string x = string.Empty;

            switch (length)
            {
                case 1: x = "              "; break;
                case 2: x = "            "; break;
                case 3: x = "          "; break;
                case 4: x = "        "; break;
                case 5: x = "         "; break;
                case 11: x = "             "; break;
                case 8: x = "                   "; break;
                case 9: x = "                 "; break;
            }

            return x;
        }

        /// <summary>
        /// Formats card-game group bets two per line, each column being label, padding and points.
        /// The game type is read on every pass: JJ1 to JJ3 use JJResultProcess, 16C uses
        /// JJ16ResultProcess, TFC1 uses JJ24ResultProcess, and 52C uses JJ52ResultProcess with its
        /// own padding table. ABC1 and any unlisted type add nothing, so the result is empty.
        /// Unlike the other table builders there is no 200-item cap.
        /// </summary>
        private string groupBetItems(List<GroupBets> groupBet)
        {
            string firstItem = string.Empty;
            string firstPoints = string.Empty;
            string secondItem = string.Empty;
            string secondPoints = string.Empty;
            string data =string.Empty;
            int groupBetCount = groupBet.Count;
            string comparData = string.Empty;
            int comparCount = 0;

            string compGroupData = string.Empty;
            int compGroupCount = 0;
            for (int i = 0; i < groupBetCount; i++)
            {
                switch (UIManager.Instance.gameType)
                {
                    case GameUtils.GameType.ABC1: break;
                    case GameUtils.GameType.GameJJ1:
                    case GameUtils.GameType.GameJJ2:
                    case GameUtils.GameType.GameJJ3:
                        comparData = JJResultProcess(groupBet[i].seatNo);
                        // comparCount is the chip amount's digit count, which picks the padding
                        // after the points.
                        comparCount = groupBet[i].chips.ToString().Length;
                        firstItem = JJResultProcess(groupBet[i].seatNo) + groupSpacing(comparData);
                        
                        firstPoints = groupBet[i].chips + groupBetSpacing(comparCount);
                        // When a next item exists it fills the second column, and i is advanced so
                        // the loop's own increment skips past it. For example, 5 bets give lines
                        // (0,1), (2,3) and (4, blank).
                        if (i + 1 < groupBetCount)
                        {
                            compGroupData = JJResultProcess(groupBet[i+1].seatNo);
                            compGroupCount = groupBet[i + 1].chips.ToString().Length;
                            secondItem = JJResultProcess(groupBet[i + 1].seatNo) + groupSpacing(compGroupData); ;
                            secondPoints = groupBet[i + 1].chips + groupBetSpacing(compGroupCount);
                            i++;
                        }
                        else
                        {
                            // An odd last item gets two 10-space blocks in place of the missing
                            // column.
                            secondItem = "          ";
                            secondPoints = "          ";
                        }

                        // string.Empty adds nothing here; the columns are separated only by the
                        // padding from the helpers.
                        data = data + firstItem + firstPoints + string.Empty + secondItem + secondPoints + "\n";
                        break;
                    case GameUtils.GameType.Game16C:
                        comparData = JJ16ResultProcess(groupBet[i].seatNo);
                        comparCount = groupBet[i].chips.ToString().Length;
                        firstItem = JJ16ResultProcess(groupBet[i].seatNo) + groupSpacing(comparData);

                        firstPoints = groupBet[i].chips + groupBetSpacing(comparCount);
                        if (i + 1 < groupBetCount)
                        {
                            compGroupData = JJ16ResultProcess(groupBet[i + 1].seatNo);
                            compGroupCount = groupBet[i + 1].chips.ToString().Length;
                            secondItem = JJ16ResultProcess(groupBet[i + 1].seatNo) + groupSpacing(compGroupData); ;
                            secondPoints = groupBet[i + 1].chips + groupBetSpacing(compGroupCount);
                            i++;
                        }
                        else
                        {
                            secondItem = "          ";
                            secondPoints = "          ";
                        }

                        data = data + firstItem + firstPoints + string.Empty + secondItem + secondPoints + "\n";
                        break;
                    case GameUtils.GameType.TFC1:
                        comparData = JJ24ResultProcess(groupBet[i].seatNo);
                        comparCount = groupBet[i].chips.ToString().Length;
                        firstItem = JJ24ResultProcess(groupBet[i].seatNo) + groupSpacing(comparData);

                        firstPoints = groupBet[i].chips + groupBetSpacing(comparCount);
                        if (i + 1 < groupBetCount)
                        {
                            compGroupData = JJ24ResultProcess(groupBet[i + 1].seatNo);
                            compGroupCount = groupBet[i + 1].chips.ToString().Length;
                            secondItem = JJ24ResultProcess(groupBet[i + 1].seatNo) + groupSpacing(compGroupData); ;
                            secondPoints = groupBet[i + 1].chips + groupBetSpacing(compGroupCount);
                            i++;
                        }
                        else
                        {
                            secondItem = "          ";
                            secondPoints = "          ";
                        }

                        data = data + firstItem + firstPoints + string.Empty + secondItem + secondPoints + "\n";
                        break;
                    case GameUtils.GameType.Game52C:
                        comparData = JJ52ResultProcess(groupBet[i].seatNo);
                        comparCount = groupBet[i].chips.ToString().Length;
                        // 52C labels put the suit first, so they use groupSpacing52 rather than
                        // groupSpacing.
                        firstItem = JJ52ResultProcess(groupBet[i].seatNo) + groupSpacing52(comparData);

                        firstPoints = groupBet[i].chips + groupBetSpacing(comparCount);
                        if (i + 1 < groupBetCount)
                        {
                            compGroupData = JJ52ResultProcess(groupBet[i + 1].seatNo);
                            compGroupCount = groupBet[i + 1].chips.ToString().Length;
                            secondItem = JJ52ResultProcess(groupBet[i + 1].seatNo) + groupSpacing52(compGroupData); ;
                            secondPoints = groupBet[i + 1].chips + groupBetSpacing(compGroupCount);
                            i++;
                        }
                        else
                        {
                            secondItem = "          ";
                            secondPoints = "          ";
                        }

                        data = data + firstItem + firstPoints + string.Empty + secondItem + secondPoints + "\n";
                        break;
                }
            }
            return data;
        }

        /// <summary>
        /// Formats ABC1 group bets one per line (label, padding, points) for at most the first 200.
        /// The caller's list is sorted in place by parsed seat number, so the caller sees the new
        /// order; seats that do not parse sort as 0. If ABCResultProcess cannot match a combination
        /// it returns an empty label, which gets no padding, so that line holds only the points.
        /// </summary>
        private string groupBetItemsABC(List<GroupBets> groupBet)
        {
            string item = string.Empty;
            string points = string.Empty;
            string lines = string.Empty;
            int size = groupBet.Count() > 200 ? 200 : groupBet.Count();
            
            string comparData = string.Empty;
            int comparCount = 0;

            groupBet.Sort(delegate (GroupBets x, GroupBets other)
            {
                return parseInt(x.seatNo).CompareTo(parseInt(other.seatNo));
            });
            for (int i = 0; i < size; i++)
            {
                comparData = ABCResultProcess(groupBet[i].seatNo,groupBet[i].groupID);
                comparCount = groupBet[i].chips.ToString().Length;
                item = ABCResultProcess(groupBet[i].seatNo, groupBet[i].groupID) + groupBetSpacingABC(comparData);
                points = groupBet[i].chips.ToString();
                lines = lines + item + points + "\n";
            }
            return lines;
        }

        /// <summary>
        /// Formats roulette group bets one per line, for at most the first 200, in the order given;
        /// CreateData sorts them beforehand. Each label comes from RTResultProcess using the bet's
        /// groupID and is padded by groupBetSpacingRT before the points.
        /// </summary>
        private string groupBetItemsRT(List<GroupBets> groupBet)
        {
            string item = string.Empty;
            string points = string.Empty;
            string lines = string.Empty;
            int size = groupBet.Count() > 200 ? 200 : groupBet.Count();

            string comparData = string.Empty;
            int comparCount = 0;
            for (int i = 0; i < size; i++)
            {
                comparData = RTResultProcess(groupBet[i].seatNo, groupBet[i].groupID); 
                comparCount = groupBet[i].chips.ToString().Length;
                item = RTResultProcess(groupBet[i].seatNo, groupBet[i].groupID) + groupBetSpacingRT(comparData);
                points = groupBet[i].chips.ToString();
                lines = lines + item + points + "\n";
            }
                
            return lines;
        }

        /// <summary>
        /// Formats single bets three per line, each column being seat, padding and points, for at
        /// most the first 200. Every value is padded through spacing, so a column's width depends
        /// on the lengths of its seat and chip strings. Missing second or third columns on the last
        /// line are filled with 10-space blocks; for example, 7 bets give lines (0,1,2), (3,4,5)
        /// and (6, blank, blank).
        /// </summary>
        private static string betItems(List<Bets> bets) {
            string firstItem = string.Empty;
            string firstPoints = string.Empty;
            string secondItem = string.Empty;
            string secondPoints = string.Empty;
            string thirdItem = string.Empty;
            string thirdPoints = string.Empty;
            string data = string.Empty;
            int size = bets.Count() > 200 ? 200 : bets.Count();

            int seatCount = 0;
            int chipCount = 0;
            
            int seatSpace = 0;
            int chipSpace = 0;
            
            int seatSpace2 = 0;
            int chipSpace2 = 0;
            for (int i = 0; i < size; i++)
            {
                seatCount = bets[i].seatNo.Length;
                chipCount = bets[i].chips.ToString().Length;
                firstItem = bets[i].seatNo + spacing(seatCount);
                firstPoints = bets[i].chips + spacing(chipCount);

                // The bound is size, not Count, so the 200 cap also covers the columns pulled in
                // through i + 1. Advancing i here makes the loop skip the bets already placed on
                // this line.
                if (i + 1 < size)
                {
                    seatSpace = bets[i + 1].seatNo.Length;
                    chipSpace = bets[i + 1].chips.ToString().Length;
                    secondItem = bets[i + 1].seatNo + spacing(seatSpace);
                    secondPoints = bets[i + 1].chips + spacing(chipSpace);
                    i++;
                }
                else
                {
                    secondItem = "          ";
                    secondPoints = "          ";
                }

                if (i + 1 < size)
                {
                    seatSpace2 = bets[i + 1].seatNo.Length;
                    chipSpace2 = bets[i + 1].chips.ToString().Length;
                    thirdItem = bets[i + 1].seatNo + spacing(seatSpace2);
                    thirdPoints = bets[i + 1].chips + spacing(chipSpace2);
                    i++;
                }
                else
                {
                    thirdItem = "          ";
                    thirdPoints = "          ";
                }

                data = data + firstItem + firstPoints + string.Empty + secondItem + secondPoints + string.Empty + thirdItem + thirdPoints + "\n";
            }
            return data;
        }

        /// <summary>
        /// Same three-column layout as betItems, but every seat is printed with the "BD" prefix,
        /// and the prefixed length picks the padding. For example, seat "5" becomes "BD5" (3
        /// characters) followed by 4 spaces.
        /// </summary>
        private static string betItemsDCI(List<Bets> bets)
        {
            string firstItem = string.Empty;
            string firstPoints = string.Empty;
            string secondItem = string.Empty;
            string secondPoints = string.Empty;
            string thirdItem = string.Empty;
            string thirdPoints = string.Empty;
            string data = string.Empty;
            int size = bets.Count() > 200 ? 200 : bets.Count();

            int seatCount = 0;
            int chipCount = 0;

            int seatSpace = 0;
            int chipSpace = 0;

            int seatSpace2 = 0;
            int chipSpace2 = 0;
            string comSeat = "BD";
            for (int i = 0; i < size; i++)
            {
                seatCount = (comSeat + bets[i].seatNo).Length;
                chipCount = bets[i].chips.ToString().Length;
                firstItem = comSeat + bets[i].seatNo + spacing(seatCount);
                firstPoints = bets[i].chips + spacing(chipCount);

                if (i + 1 < size)
                {
                    seatSpace = (comSeat + bets[i + 1].seatNo).Length;
                    chipSpace = bets[i + 1].chips.ToString().Length;
                    secondItem = comSeat + bets[i + 1].seatNo + spacing(seatSpace);
                    secondPoints = bets[i + 1].chips + spacing(chipSpace);
                    i++;
                }
                else
                {
                    secondItem = "          ";
                    secondPoints = "          ";
                }

                if (i + 1 < size)
                {
                    seatSpace2 = (comSeat + bets[i + 1].seatNo).Length;
                    chipSpace2 = bets[i + 1].chips.ToString().Length;
                    thirdItem = comSeat + bets[i + 1].seatNo + spacing(seatSpace2);

                    thirdPoints = bets[i + 1].chips + spacing(chipSpace2);
                    i++;
                }
                else
                {
                    thirdItem = "          ";
                    thirdPoints = "          ";
                }

                data = data + firstItem + firstPoints + string.Empty + secondItem + secondPoints + string.Empty + thirdItem + thirdPoints + "\n";
            }
            return data;
        }

        /// <summary>
        /// Turns a JJ seat code into a card label. A two-character code is a rank digit then a suit
        /// digit: rank 0, 1, 2 give J, Q, K, and suit 0 to 3 give H, S, D, C, so "12" becomes "QD".
        /// An unknown digit contributes an empty part. A code of any other length is treated as a
        /// comma-separated seat list and resolved through the scene's group buttons.
        /// </summary>
        private static string JJResultProcess(string data)
        {
            string result = string.Empty;
            if (data.Length == 2)
            {
                string first = string.Empty;
                string second = string.Empty;
                switch (data.Substring(0, 1))
                {
                    case "0": first = "J"; break;
                    case "1": first = "Q"; break;
                    case "2": first = "K"; break;
                }
                switch (data.Substring(1, 1))
                {

                    case "0": second = "H"; break;
                    case "1": second = "S"; break;
                    case "2": second = "D"; break;
                    case "3": second = "C"; break;
                }
                result = first + second;
            }
            else
            {
                string[] seats = data.Split(',');
                string groupSeat = string.Empty;
                // FindObjectsOfType searches the loaded scene on every call, so the JJ group
                // buttons must be active when the ticket is built.
                JJ1.GroupButtonJJ[] groupButtons = MonoBehaviour.FindObjectsOfType<JJ1.GroupButtonJJ>();
                foreach (JJ1.GroupButtonJJ b in groupButtons)
                {
                    // A button matches only when it lists the same number of seats with each one
                    // equal at the same position, so order matters. When several buttons match,
                    // the last one found wins; with no match the result is an empty string.
                    if (b.ConnectButtons.Length == seats.Length)
                    {

                        int compare = 0;
                        for (int i = 0; i < b.ConnectButtons.Length; i++)
                        {
                            if (b.ConnectButtons[i] == seats[i])
                            {
                                compare++;
                            }
                        }

                        if (compare == seats.Length)
                        {
                            groupSeat = b.seat;
                        }
                    }
                }
                result = groupSeat; 
            }
            return result;
        }

        /// <summary>
        /// 16-card variant: for two-character codes, rank digits 0 to 3 give A, J, Q, K and the
        /// suit digits match JJResultProcess, so "31" becomes "KS". Codes of any other length fall
        /// back to JJResultProcess, which resolves them through the JJ group buttons.
        /// </summary>
        private static string JJ16ResultProcess(string data)
        {
            string result = string.Empty;
            if (data.Length == 2)
            {
                string first = string.Empty;
                string second = string.Empty;
                switch (data.Substring(0, 1))
                {
                    case "0": first = "A"; break;
                    case "1": first = "J"; break;
                    case "2": first = "Q"; break;
                    case "3": first = "K"; break;
                }
                switch (data.Substring(1, 1))
                {

                    case "0": second = "H"; break;
                    case "1": second = "S"; break;
                    case "2": second = "D"; break;
                    case "3": second = "C"; break;
                }
                result = first + second;
            }
            else
            {
                result = JJResultProcess(data);
            }
            return result;
        }

        /// <summary>
        /// 24-card variant: rank digits 0 to 5 map to A, K, Q, J, 10 and 9, so "40" becomes "10H"
        /// and "52" becomes "9D". Codes of any other length return an empty string, which
        /// groupSpacing pads with nothing.
        /// </summary>
        private static string JJ24ResultProcess(string data)
        {
            string result = string.Empty;
            if (data.Length == 2)
            {
                string first = string.Empty;
                string second = string.Empty;
                switch (data.Substring(0, 1))
                {
                    case "0": first = "A"; break;
                    case "1": first = "K"; break;
                    case "2": first = "Q"; break;
                    case "3": first = "J"; break;
                    case "4": first = "10"; break;
                    case "5": first = "9"; break;
                }
                switch (data.Substring(1, 1))
                {

                    case "0": second = "H"; break;
                    case "1": second = "S"; break;
                    case "2": second = "D"; break;
                    case "3": second = "C"; break;
                }
                result = first + second;
            }
            return result;
        }

        /// <summary>
        /// 52-card variant with suit first, then rank, the reverse of the other card helpers. The
        /// first character is the suit (0 to 3 for H, S, D, C) and the rest is a rank index from 0
        /// to 12 for A through K. A three-character code takes two rank digits, so "09" gives "H10"
        /// and "110" gives "SJ". Unmapped characters pass through unchanged. A code shorter than
        /// two characters throws from Substring, and in a code longer than three only the second
        /// character is read as the rank.
        /// </summary>
        private static string JJ52ResultProcess(string data)
        {
            string first = data.Substring(0, 1);
            string second = data.Substring(1, 1);
            if (data.Length ==3)
            {
                second = data.Substring(1, 2);
            }
            switch (first)
            {
                case "0": first = "H"; break;
                case "1": first = "S"; break;
                case "2": first = "D"; break;
                case "3": first = "C"; break;
            }
            switch (second)
            {
                case "0": second = "A"; break;
                case "1": second = "2"; break;
                case "2": second = "3"; break;
                case "3": second = "4"; break;
                case "4": second = "5"; break;
                case "5": second = "6"; break;
                case "6": second = "7"; break;
                case "7": second = "8"; break;
                case "8": second = "9"; break;
                case "9": second = "10"; break;
                case "10": second = "J"; break;
                case "11": second = "Q"; break;
                case "12": second = "K"; break;
            }
            string result = first + second;
            return result;
        }

        /// <summary>
        /// Turns an ABC1 seat list into a printable label. For any other game type, or an empty
        /// seat list, the result is empty. The list is matched against every GroupButtonAB in the
        /// scene, and the matching button's bet type (plus its name, for single bets) picks the
        /// label.
        /// </summary>
        private string ABCResultProcess(string data, string groupID) {
            string result = string.Empty;
            switch (UIManager.Instance.gameType)
            {
                case GameUtils.GameType.ABC1:
                    if (data != string.Empty)
                    {
                        string[] seats = data.Split(',');
                        ABC1.GroupButtonAB[] groupButtons = MonoBehaviour.FindObjectsOfType<ABC1.GroupButtonAB>();
                        foreach (ABC1.GroupButtonAB b in groupButtons)
                        {
                            if (b.connectButtons.Length == seats.Length)
                            {
                                // Except is a set difference, so a button matches when it has as
                                // many entries as the seat list and every entry appears in it, in
                                // any order. For example, buttons {"3","1"} match seats "1,3".
                                // Later matches overwrite earlier ones.
                                var compare = b.connectButtons.Except(seats).ToArray();
                                if (compare.Length == 0)
                                {
                                    switch (b._groupBetTypes)
                                    {
                                        case ABC1.GroupButtonAB.GroupBetType.SINGLE:
                                            // Single-bet buttons print their name, with 1, 11, 12
                                            // and 13 shown as A, J, Q and K. A button named "7"
                                            // sets "7" only for group AB_GRP4 and otherwise leaves
                                            // result as it was.
                                            switch (b.name)
                                            {
                                                default: result = b.name; break;
                                                case "1": result = "A"; break;
                                                case "7": if (groupID == "AB_GRP4"){ result = "7"; } break;
                                                case "11": result = "J"; break;
                                                case "12": result = "Q"; break;
                                                case "13": result = "K"; break;
                                            }
                                            break;
                                        case ABC1.GroupButtonAB.GroupBetType.SMALL: result = "Small"; break;
                                        // Perfect is printed only for group AB_GRPP; for other
                                        // groups result is left as it was.
                                        case ABC1.GroupButtonAB.GroupBetType.PERFECT: if (groupID == "AB_GRPP") { result = "Perfect"; } break;
                                        case ABC1.GroupButtonAB.GroupBetType.BIG: result = "Big"; break;
                                        case ABC1.GroupButtonAB.GroupBetType.SPADE: result = "Spade"; break;
                                        case ABC1.GroupButtonAB.GroupBetType.HEART: result = "Heart"; break;
                                        case ABC1.GroupButtonAB.GroupBetType.CLUB: result = "Club"; break;
                                        case ABC1.GroupButtonAB.GroupBetType.DIAMOND: result = "Diamond"; break;
                                        case ABC1.GroupButtonAB.GroupBetType.RED: result = "Red"; break;
                                        case ABC1.GroupButtonAB.GroupBetType.BLACK: result = "Black"; break;
                                        case ABC1.GroupButtonAB.GroupBetType.ANDAR: result = "Andar"; break;
                                        case ABC1.GroupButtonAB.GroupBetType.BAHAR: result = "Bahar"; break;
                                        default: break;
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
            
            return result;
        }

        /// <summary>
        /// Padding between an ABC1 label and its points, using the same table as groupBetSpacingRT.
        /// Listed labels get fixed widths, other labels are padded by length from 1 to 17, and
        /// empty or longer labels get none. For example, "Spade" (5 characters) gets 29 spaces and
        /// "Diamond" (7) gets 27.
        /// </summary>
        private string groupBetSpacingABC(string label) {
            string x = string.Empty;
            switch (label)
            {                 
                default:
                    {
                        switch (label.Length)
                        {

                            case 1: x = new string(' ', 37); break;
                            case 2: x = new string(' ', 35); break;
                            case 3: x = new string(' ', 33); break;
                            case 4: x = new string(' ', 31); break;
                            case 5: x = new string(' ', 29); break;
                            case 6: x = new string(' ', 29); break;
                            case 7: x = new string(' ', 27); break;
                            case 8: x = new string(' ', 25); break;
                            case 9: x = new string(' ', 24); break;
                            case 10: x = new string(' ', 23); break;
                            case 11: x = new string(' ', 20); break;
                            case 12: x = new string(' ', 20); break;
                            case 13: x = new string(' ', 18); break;
                            case 14: x = new string(' ', 16); break;
                            case 15: x = new string(' ', 15); break;
                            case 16: x = new string(' ', 13); break;
                            case 17: x = new string(' ', 11); break;
                        }
                    }

                    break;

                case "Column": x = new string(' ', 26); break;
                case "Row": x = new string(' ', 31); break;
                case "1 - 18": x = new string(' ', 29); break;
                case "19 - 36": x = new string(' ', 27); break;
                case "Red": x = new string(' ', 32); break;
                case "Black": x = new string(' ', 29); break;
                case "Odd": x = new string(' ', 31); break;
                case "Even": x = new string(' ', 30); break;
            }
            return x;
        }

        /// <summary>
        /// Turns a roulette group bet into a label chosen by its group name; unknown group names
        /// return an empty string.
        /// </summary>
        private static string RTResultProcess(string data, string groupName)
        {
            string result = string.Empty;
            switch (groupName)
            {
                case "R_GRP1":
                case "R_GRP2":
                case "R_GRP3":
                case "R_GRP4":
                case "R_GRP5":
                case "R_GRP6":

                    // Plain number groups print the seat list itself with seat 37 written as 00;
                    // for example, "0,37" becomes "0,00".
                    string[] seats = data.Split(',');
                    Debug.Log(data);
                    for(int i=0;i<seats.Length; i++) {
                        Debug.Log("|"+seats[i]+"|");
                        if(seats[i] == "37"){
                            seats[i] = "00";
                        }
                    }
                    result = string.Join( ",", seats );
                    break;
                case "R_GRPC12":
                    // Dozen bets are identified by the ButtonConnecter whose buttons, joined with
                    // commas, equal the seat list exactly and in the same order. The match's name,
                    // C1 to C3, becomes the dozen label; with no match the result stays empty.
                    RT1.ButtonConnecter[] connecters = MonoBehaviour.FindObjectsOfType<RT1.ButtonConnecter>();
                    foreach (RT1.ButtonConnecter b in connecters)
                    {
                        string joined = string.Join(",", b.ConnectButtons);
                        if (data.Length == joined.Length && data == joined)
                        {
                            result = b.name;
                        }
                    }
                    switch (result)
                    {
                        case "C1": result = "1st 12"; break;
                        case "C2": result = "2nd 12"; break;
                        case "C3": result = "3rd 12"; break;
                    }
                    break;
                case "R_GRPR12":
                    connecters = MonoBehaviour.FindObjectsOfType<RT1.ButtonConnecter>();
                    foreach (RT1.ButtonConnecter b in connecters)
                    {
                        string joined = string.Join(",", b.ConnectButtons);
                        if (data.Length == joined.Length && data == joined)
                        {
                            result = b.name;
                        }
                    }
                    // R1 and R3 are swapped before naming, so a connecter named R1 prints as "3
                    // Row", R3 prints as "1 Row", and R2 stays "2 Row".
                    switch (result)
                    {
                        case "R1": result = "R3"; break;
                        case "R3": result = "R1"; break;
                    }
                    switch (result)
                    {
                        case "R1": result = "1 Row"; break;
                        case "R2": result = "2 Row"; break;
                        case "R3": result = "3 Row"; break;
                    }
                    break;
                // These outside bets need no seat lookup. The group name alone gives the label,
                // which groupBetSpacingRT then matches by exact text.
                case "R_GRP1-18": result = "1 - 18"; break;
                case "R_GRP19-36": result = "19 - 36"; break;
                case "R_GRPR": result = "Red"; break;
                case "R_GRPB": result = "Black"; break;
                case "R_GRPO": result = "Odd"; break;
                case "R_GRPE": result = "Even"; break;
            }
            return result;
        }

        /// <summary>
        /// Title printed on tickets for the current game type; any type not listed, such as ABC1,
        /// gives an empty name.
        /// </summary>
        static string GameName() {
            string gameName = string.Empty;
            switch (UIManager.Instance.gameType) {
                case GameUtils.GameType.TC1: gameName = "TRIPLE CHANCE TIMER"; break;
                case GameUtils.GameType.TC2: gameName = "TRIPLE CHANCE FAST WIN"; break;
                case GameUtils.GameType.DOUBLE_CHANCE: gameName = "Double Chance"; break;
                case GameUtils.GameType.DC_AB1: gameName = "DOUBLE CHANCE"; break;
                case GameUtils.GameType.GameS2W:
                case GameUtils.GameType.GameS2W2: gameName = "SPIN 2 WIN"; break;
                case GameUtils.GameType.HR1: gameName = "Horse Race"; break;
                case GameUtils.GameType.GameJJ1:
                case GameUtils.GameType.GameJJ2: 
                case GameUtils.GameType.GameJJ3:  gameName = "Jeeto Joker"; break;
                case GameUtils.GameType.RT1: gameName = "Roulette"; break;
                case GameUtils.GameType.Game16C: gameName = "16 Card Timer"; break;
                case GameUtils.GameType.TFC1: gameName = "24 Card Timer"; break;
                case GameUtils.GameType.Game52C: gameName = "52 Card Timer"; break;
            }
            return gameName;
        }

        /// <summary>
        /// Builds the ticket text for one game-history record and passes it to CreateFile for
        /// printing. The print type picks the layout: BETSAVED and REPRINT list the bets, CANCEL
        /// adds the cancel time, and the claim types show the win points. Any other print type
        /// leaves the content empty, so only the two header lines and the ticket ID barcode are
        /// printed. The index argument is passed to CreateFile unchanged.
        /// </summary>
        public void CreateData(GameHistory gameHistory, PrintType pType, int index = 0) {

            Debug.Log("creating print data");
            string header = string.Empty;
            string header2 = string.Empty;
            string subHeader = string.Empty;
            string footer = string.Empty;
            // GameController supplies the terminal or player name printed in the info block.
            Galnevio.GameController gameController = Galnevio.GameController.Instance;
            string dTime = gameHistory.DrawTime;
            string tTime = gameHistory.ticketTime;
            int tId = gameHistory.ticketId;
            string gId = gameHistory.gameId;
            string info = string.Empty;
            string content = string.Empty;
            string body = string.Empty;
            List<Bets> bets = new List<Bets>();
            List<GroupBets> groupBets = new List<GroupBets>();
            string luckyNumber = gameHistory.luckyNo;
            int playedChips = gameHistory.playedChips;
            int winChips = gameHistory.winChips;
            header = "          For Amusement Only\n";
            header2 = "           PLAY ZONE\n";
            switch (pType)
            {
                case PrintType.BETSAVED:
                    info = "Game Name : " + GameName() + "\nTerminal : " + gameController.userName + "\nGame ID : " + gId + "\nTicket ID: " + tId + "\n";
                    // The BetS, BetD and BetT lists are merged into one list before sorting, so
                    // the table interleaves their entries by seat.
                    for (int i = 0; i < gameHistory.BetS.Count; i++)
                    {
                        bets.Add(gameHistory.BetS[i]);
                    }
                    for (int i = 0; i < gameHistory.BetD.Count; i++)
                    {
                        bets.Add(gameHistory.BetD[i]);
                    }
                    for (int i = 0; i < gameHistory.BetT.Count; i++)
                    {
                        bets.Add(gameHistory.BetT[i]);
                    }

                    switch (UIManager.Instance.gameType)
                    {
                        case GameUtils.GameType.DC_AB1:
                            // DC_AB1 seats sort by their second character, a single seat by its
                            // only one. Every other game parses the seat as an int, which throws
                            // on non-numeric seats.
                            bets.Sort(delegate (Bets x, Bets y)
                            {
                                return x.seatNo.Substring(x.seatNo.Length > 1 ? 1 : 0, 1).CompareTo(y.seatNo.Substring(y.seatNo.Length > 1 ? 1 : 0, 1));
                            });
                            break;
                        default:
                            bets.Sort(delegate (Bets x, Bets y)
                            {
                                return int.Parse(x.seatNo).CompareTo(int.Parse(y.seatNo));
                            });
                            break;
                    }

                    for (int i = 0; i < gameHistory.GroupBs.Count; i++)
                    {
                        groupBets.Add(gameHistory.GroupBs[i]);
                    }
                    // Group bets sort by parsed seat number. Comma-separated seat lists do not
                    // parse, so they all sort as 0, and List.Sort does not keep the relative order
                    // of equal keys.
                    groupBets.Sort(delegate (GroupBets x, GroupBets y)
                    {
                        return parseInt(x.seatNo).CompareTo(parseInt(y.seatNo));
                    });
                    // The game type picks the table: three columns from betItems by default, two
                    // columns from groupBetItems for the card games, and one item per line for RT1
                    // and ABC1. Only the matching list is printed; a JJ ticket, for example, shows
                    // no entries from the merged bets list.
                    switch (UIManager.Instance.gameType) {
                        default:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem"+
                                "   point  Item   point  Item   point\n"  + betItems(bets) + "\n";
                            break;
                        case GameUtils.GameType.GameJJ2:
                        case GameUtils.GameType.GameJJ3:
                        case GameUtils.GameType.GameJJ1:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem        point"+
                                "        Item        point\n" + groupBetItems(groupBets) + "\n";
                            break;
                        case GameUtils.GameType.RT1:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem" +
                                "                            point\n" + groupBetItemsRT(groupBets) + "\n";
                            break;
                        case GameUtils.GameType.Game52C:
                        case GameUtils.GameType.Game16C:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem        point" +
                                "        Item        point\n" + groupBetItems(groupBets) + "\n";
                            break;
                        case GameUtils.GameType.ABC1:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem" +
                                "                            point\n" + groupBetItemsABC(groupBets) + "\n";
                            break;
                        case GameUtils.GameType.TFC1:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem        point" +
                                "        Item        point\n" + groupBetItems(groupBets) + "\n";
                            break;
                    }

                    // BETSAVED has no footer; CreateFile's ticket ID line ends this ticket.
                    content = info + body;
                    footer = string.Empty;
                    break;
                case PrintType.CANCEL:
                    // Cancel slips name the user first and show the total points played.
                    info = "User : " + gameController.userName + "\n" + "Game Name : " + GameName() + "\n";
                    body = "TICKET ID: " + tId + "\nDraw Time : " + dTime + "\nTicket Time : " + tTime + "\nTotal Points : " + playedChips + "\n";
                    // Format "g" is the general short date and short time in the current culture,
                    // taken when the ticket is built.
                    footer = "Cancel Time : \n" + DateTime.Now.ToString("g") + "\n";
                    content = info + body;
                    break;
                case PrintType.ALL_CLAIM:
                case PrintType.AUTO_CLAIM:
                case PrintType.CLAIM:
                    // Claim tickets show winChips instead of the played points and carry no ticket
                    // time.
                    info = "      CLAIM TICKET\n" + "Game Name : " + GameName() + "\nPLAYER NAME : " + gameController.userName + "\nGAME ID : " + gId + "\n";
                    body = "TICKET ID: " + tId + "\nDraw Time : " + dTime +  "\nCLAIM POINTS : " + winChips + "\n";
                    content = info + body;
                    footer = "Claim Time : \n" + DateTime.Now.ToString("g") + "\n";
                    footer = string.Empty;
                    break;
                case PrintType.REPRINT:
                    info = "Game Name : " + GameName() + "\nTerminal : " + gameController.userName + "\nGame ID : " + gId + "\nTicket ID: " + tId + "\n";
                    for (int i = 0; i < gameHistory.BetS.Count; i++)
                    {
                        bets.Add(gameHistory.BetS[i]);
                    }
                    for (int i = 0; i < gameHistory.BetD.Count; i++)
                    {
                        bets.Add(gameHistory.BetD[i]);
                    }
                    for (int i = 0; i < gameHistory.BetT.Count; i++)
                    {
                        bets.Add(gameHistory.BetT[i]);
                    }
                    // Reprints always sort with parseInt, so non-numeric seats sort as 0, and the
                    // order can differ from the BETSAVED printout of the same bets.
                    bets.Sort(delegate (Bets x, Bets y)
                    {
                        
                        return parseInt(x.seatNo).CompareTo(parseInt(y.seatNo));
                        
                    });
                    for (int i = 0; i < gameHistory.GroupBs.Count; i++)
                    {
                        groupBets.Add(gameHistory.GroupBs[i]);
                    }
                    groupBets.Sort(delegate (GroupBets x, GroupBets y)
                    {
                        return parseInt(x.seatNo).CompareTo(parseInt(y.seatNo));
                    });
                    switch (UIManager.Instance.gameType)
                    {
                        default:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem" +
                                "   point  Item   point  Item   point\n" + betItems(bets) + "\n";
                            break;
                        case GameUtils.GameType.GameJJ2:
                        case GameUtils.GameType.GameJJ3:
                        case GameUtils.GameType.GameJJ1:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem        point" +
                                "        Item        point\n" + groupBetItems(groupBets) + "\n";
                            break;
                        case GameUtils.GameType.RT1:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem" +
                                "                            point\n" + groupBetItemsRT(groupBets) + "\n";
                            break;
                        case GameUtils.GameType.Game52C:
                        case GameUtils.GameType.Game16C:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem        point" +
                                "        Item        point\n" + groupBetItems(groupBets) + "\n";
                            break;
                        case GameUtils.GameType.ABC1:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem" +
                                "                            point\n" + groupBetItemsABC(groupBets) + "\n";
                            break;
                        case GameUtils.GameType.TFC1:
                            body = "Draw Time : " + dTime + "\n" + "Ticket Time : " + tTime + "\nTotal Point : " + playedChips + "\nItem        point" +
                                "        Item        point\n" + groupBetItems(groupBets) + "\n";
                            break;
                    }
                    subHeader = "Duplicate Copy Time : \n" + DateTime.Now.ToString("g") + "\n";
                    subHeader = string.Empty;
                    footer = "         **Ticket not for sale**\n          *DUPLICATE COPY*\n";
                    footer = string.Empty;
                    content = info + body + subHeader;
                    break;
            }
            // CreateFile catches and logs its own exceptions, so a print failure there does not
            // reach the caller of CreateData.
            CreateFile(header, header2, content, footer, tId, index, pType);
        }

        /// <summary>
        /// Wraps the UTF-8 bytes of s in a new MemoryStream at position 0; closing a StreamReader
        /// built on it also closes the stream.
        /// </summary>
        public Stream GenerateStreamFromString(string s)
        {
            return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(s));
        }
        /// <summary>
        /// Prints arbitrary text, such as a report, through pd_PrintReportPage without a barcode.
        /// The reader is stored in the shared field before Print so the page handler can read it,
        /// and any exception from building or printing is logged and swallowed.
        /// </summary>
        public void CreateReportData(string data) {
            try
            {
                streamDataReader = new System.IO.StreamReader(GenerateStreamFromString(data));

                try
                {
                    System.Drawing.Printing.PrintDocument printDoc = new System.Drawing.Printing.PrintDocument();
                    printDoc.PrintPage += new PrintPageEventHandler(
                       this.pd_PrintReportPage);
                    printDoc.Print();
                }
                finally
                {
                    // Runs after Print returns; closing the reader also closes the MemoryStream
                    // under it.
                    streamDataReader.Close();
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        /// <summary>
        /// Joins the ticket parts, renders the ticket ID as a barcode image and prints both.
        /// header, header2, data and footer are concatenated in that order, and BETSAVED and
        /// REPRINT add a line such as "\t\t***42***" for ticket 42 before the footer. Exceptions
        /// from barcode rendering or printing are logged with Debug.Log and not rethrown.
        /// </summary>
        public void CreateFile(string header, string header2, string data, string footer, int tickID, int index, PrintType pType)
        {
            try
            {
                string text = string.Empty;
                printType = pType;
                switch (printType)
                {
                    case PrintType.BETSAVED:
                    case PrintType.REPRINT:
                        text = header + header2 + data + "\t\t***" + tickID + "***\n" + footer;
                        break;
                    default:
                        text = header + header2 + data + footer;
                        break;
                }
                Debug.Log(text);
                // The new reader replaces whatever a previous print left in the shared field.
                streamDataReader = new StreamReader(GenerateStreamFromString(text));

                // Code 128 encodes the numeric ticket ID with its digits shown under the bars. X
                // is the narrow bar width and Y the bar height, both in pixels at 96 dpi, and the
                // zero margins leave no space around the bars.
                var oLinear = new Linear();
                oLinear.Type = BarcodeType.CODE128;
                oLinear.Data = tickID.ToString();
                oLinear.ShowText = true;
                oLinear.N = 3.0f; // ratio factor for the wide bar
                oLinear.UOM = UnitOfMeasure.PIXEL;
                oLinear.X = 1.5f;
                oLinear.Y = 40.0f;
                oLinear.LeftMargin = 0.0f;
                oLinear.RightMargin = 0.0f;
                oLinear.TopMargin = 0.0f;
                oLinear.BottomMargin = 0.0f;
                oLinear.Resolution = 96;
                oLinear.Rotate = Rotate.Rotate0;

                // drawBarcodeAsBytes returns encoded image bytes that pd_PrintPage later decodes
                // with Image.FromStream.
                byte[] imageData = oLinear.drawBarcodeAsBytes();
                Stream barcodeImageStream= new MemoryStream(imageData);

                // The barcode bytes are kept on the instance; pd_PrintPage draws them below the text.
                barcodeReader = new StreamReader(barcodeImageStream);

                // The page handler reads streamDataReader and barcodeReader while Print runs, so
                // both are assigned above before Print is called.
                try
                {
                    PrintDocument printDoc = new PrintDocument();
                    printDoc.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
                    printDoc.Print();
                }
                finally
                {
                    // Only the text reader is closed here; barcodeReader stays on the instance
                    // until the next CreateFile call replaces it.
                    streamDataReader.Close();
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        /// <summary>
        /// Draws one page of report text from streamDataReader, and is called again while
        /// HasMorePages is true. Its layout, bold second line and page breaking match pd_PrintPage,
        /// but nothing is drawn after the last line.
        /// </summary>
        private void pd_PrintReportPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            float linesPerPage = 0;
            float yPos = 0;
            int count = 0;
            float leftMargin = ev.MarginBounds.Left - 90;
            float topMargin = ev.MarginBounds.Top - 100;
            string line = null;

            printFont = new Font("Arial", 8);

            // Calculate the number of lines per page.
            linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);

            // Print each line of the file.

            while (count < linesPerPage && ((line = streamDataReader.ReadLine()) != null))
            {
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                if (count == 1)
                {
                    printFont = new Font("Arial", 8, FontStyle.Bold);
                    count = count + 1;
                }
                else
                {
                    printFont = new Font("Arial", 8, FontStyle.Regular);
                }
                ev.Graphics.DrawString(line, printFont, System.Drawing.Brushes.Black, leftMargin, yPos, new StringFormat());

                printFont = new Font("Arial", 8);
                count = count + 1;
            }
            yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));

            // Same page-break rule as pd_PrintPage: a full page asks for another page even when no
            // text remains.
            if (line != null)
            {
                ev.HasMorePages = true;
            }
            else
            {
                ev.HasMorePages = false;
            }
        }

        /// <summary>
        /// Draws one page of ticket text from streamDataReader and, once the text runs out, the
        /// barcode under the last line. Each call starts at the top of a new page, continues
        /// reading where the previous page stopped, and sets HasMorePages to ask for another call.
        /// </summary>
        private void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            float linesPerPage = 0;
            float yPos = 0;
            int count = 0;
            // With the default 1-inch margins (100 hundredths of an inch), these offsets place the
            // text 10 units from the left edge of the page and at its top edge.
            float leftMargin = ev.MarginBounds.Left - 90;
            float topMargin = ev.MarginBounds.Top - 100;
            string line = null;

            printFont = new Font("Arial", 8);

            // Calculate the number of lines per page.
            linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);

            // Print each line of the file.
            
            while (count < linesPerPage && ((line = streamDataReader.ReadLine()) != null))
            {
                // count is tested before ReadLine in the loop condition, so a full page stops
                // without consuming a line that would then be lost. Row height always comes from
                // the regular font set at the end of each pass, so bold and regular rows share one
                // spacing.
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                if (count == 1)
                {
                    printFont = new Font("Arial", 8, FontStyle.Bold);
                    count = count + 1;
                }
                else
                {
                    printFont = new Font("Arial", 8, FontStyle.Regular);
                }
                ev.Graphics.DrawString(line, printFont, System.Drawing.Brushes.Black, leftMargin, yPos, new StringFormat());

                printFont = new Font("Arial", 8);
                count = count + 1;
            }
            // yPos becomes the row just below the last line drawn, where the barcode goes.
            yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));

            // line is still non-null when the loop stopped because the page was full, so another
            // page is requested even if that was the final line; the next call then reads null and
            // draws only the barcode.
            if (line != null)
            {
                ev.HasMorePages = true;
            }
            else
            {
                ev.HasMorePages = false;
                // barcodeReader was never read, so its MemoryStream is still at position 0 for
                // Image.FromStream. The image is drawn at its own size with its top-left corner at
                // the text's left edge.
                ev.Graphics.DrawImage(Image.FromStream(barcodeReader.BaseStream), leftMargin, yPos);
            }
        }
    }
}
