/*
 * Splits a prompt string into ordered audio segments and gives each a stable file name for
 * recording or bulk audio. ParseAudioContent scans the text character by character and, at each
 * opening and closing bracket, hands the buffered text to PopulateAudioSegments. That method
 * relies on the AudioSegment.Content setter to derive the normalised TTS text, classifies
 * bracketed values into a library, hashes the text with MD5 to get a name and wav URL, and merges
 * the result into the list kept from earlier parses. The comparers order transactions by Handler
 * then Count, and segments by Position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.IO;

namespace Caldetix.Studio.Tml
{
    #region Audio Contents and Segments

    [Serializable]
    public class AudioContents
    {
        private string fContent;
        public string Content
        {
            get { return fContent; }
            set { fContent = value; }
        }

        /// <summary>
        /// Returned as the live list, and it persists across calls to ParseAudioContent, so
        /// per-segment edits survive reparsing when the text is unchanged.
        /// </summary>
        private List<AudioSegment> fAudioSegments = new List<AudioSegment> ();
        public List<AudioSegment> AudioSegments
        {
            get { return fAudioSegments; }
        }

        /// <summary>
        /// Next position to assign in the current parse. Segments whose TTS comes out empty return
        /// before taking a number, so positions stay contiguous.
        /// </summary>
        private int fPosition = 0;

        public AudioContents()
        {

        }

        /// <summary>
        /// Parses immediately. The parameterless constructor leaves Content null and the list empty
        /// until ParseAudioContent is called.
        /// </summary>
        public AudioContents(string content)
        {
            ParseAudioContent(content);
        }


        public void ParseAudioContent(string content)
        {
            // Marks every known segment as absent; any segment still found in the new text gets a
            // real position again below. Those left at -1 are no longer in the content but stay in
            // the list.
            foreach (AudioSegment a in fAudioSegments)
                a.Position = -1;

            this.fPosition = 0;
            this.fContent = content;
            
            StringBuilder sb = new StringBuilder();
            bool ispecial = false;
            char chendspecial = 'x';
            // Brackets do not nest: while inside a bracketed run, an opening bracket is only
            // appended. A run with no closing character is flushed by the final call as kStatic.
            foreach (char c in content) 
            {
                if (!ispecial)
                {
                    if (c == '{' || c == '[')
                    {
                        chendspecial = ']';
                        if (c == '{') chendspecial = '}';
                        // The type passed here labels the text before the bracket, not the
                        // bracketed text. Text before '{' becomes kCoart and text before '['
                        // becomes kStatic. For example, "pay [$12] now" yields "pay" as kStatic,
                        // then "[$12]" as kVariable, then "now" as kStatic.
                        AudioSegment.SegmentTypeEnum typeEnum = AudioSegment.SegmentTypeEnum.kStatic;
                        if (c == '{') typeEnum = AudioSegment.SegmentTypeEnum.kCoart;
                        PopulateAudioSegments(sb, typeEnum);
                        ispecial = true;
                    }
                    sb.Append(c);
                } 
                else
                {
                    sb.Append(c);
                    if (c == chendspecial)
                    {
                        // The closing character has already been appended, so the variable
                        // segment's Content still carries its brackets.
                        PopulateAudioSegments(sb, AudioSegment.SegmentTypeEnum.kVariable);
                        ispecial = false;
                    }
                }
            }
            PopulateAudioSegments(sb, AudioSegment.SegmentTypeEnum.kStatic);
        }

        private void PopulateAudioSegments(StringBuilder sb, AudioSegment.SegmentTypeEnum type)
        {
            if (sb.Length > 0)
            {
                AudioSegment a = new AudioSegment();
                a.Type = type;
                // Assigning Content also computes TTS in the AudioSegment setter, which the empty
                // check and the hash below depend on.
                a.Content = sb.ToString().Trim();

                //remove leading punctuation
                //At times a prompt can end with a punctuation, then begin with another one.
                //The TTS of a prompt containing two successive punctuation chars will be a 0-length prompt.
                //A 0-length prompt educes an exception upon playback: "records[] is null".
                a.Content = System.Text.RegularExpressions.Regex.Replace(a.Content, @"^[ .,!?]+", "");
                a.Content = a.Content.Trim();

                string s = a.TTS;
                // For example, "." alone normalises to an empty TTS and yields no segment.
                if (0 == s.Length)
                {
                    return;
                }
                if (type.Equals(AudioSegment.SegmentTypeEnum.kVariable))
                {
                    string coArt = "Custom";
                    // Bracketing the hash input keeps a variable apart from static text with the
                    // same words, since the two produce different names.
                    s = "[" + s + "]";
                    // v is the value without its outer braces or brackets. The tests below run in
                    // order and the first match wins. "12:30" gives Time, "555-123-4567" gives
                    // Phone Numbers, and "42" gives Generic Numbers. "123456" is too long for that
                    // test and gives Numbers, "1,000" gives Natural Numbers, and "50%" gives
                    // Percentages.
                    string v = Regex.Replace(a.Content, @"^(\{|\[)|(\}|\])$", "").Trim();

                    if (a.TTS[0] == '$')
                    {
                        a.Library = "Money";
                        coArt = "money";
                    }
                    else if (Regex.Match(v, @"^\d{2}:\d{2}").Success)
                    {
                        a.Library = "Time";
                        coArt = "time";
                    }
                    else if (Regex.Match(v, @"^\d{3}-\d{3}-\d{4}$").Success)
                    {
                        //3 digits - 3 digits - 4 digits
                        a.Library = "Phone Numbers";
                        coArt = "phonenumber";
                    } 
                    else if (Regex.Match(v, @"^[^0]\d{1,4}$").Success)
                    {
                        a.Library = "Generic Numbers";
                        coArt = "genericnum";
                    }
                    else if (Regex.Match(v, @"^\d+$").Success)
                    {
                        // Numbers and Natural Numbers keep the coArt value "Custom".
                        a.Library = "Numbers";
                    }
                    else if (Regex.Match(v, @"^\d{1,3},").Success)
                    {
                        a.Library = "Natural Numbers";
                    }
                    else if (Regex.Match(v, @"^\d{1,3}%$").Success)
                    {
                        a.Library = "Percentages";
                        coArt = "percentage";
                    }
                    else if (Regex.Match(v, @"^John$").Success)
                    {
                        a.Library = "Proper Names";
                        coArt = "propername";
                    }
                    else
                    {
                        //Default
                        a.Library = "Custom";
                        // Only values that match no category get a bulk-audio file name: the TTS
                        // plus ".txt", with any characters invalid in file names removed.
                        string invalidChars = new string(Path.GetInvalidFileNameChars());
                        string pattern = string.Format("([{0}])", Regex.Escape(invalidChars));
                        a.BulkAudioFilename = Regex.Replace(a.TTS + ".txt", pattern, "");
                    }
                    // For a '{' variable, the nearest earlier segment still placed in this parse
                    // gets the variable's category as its CoArt, but only if it is a kCoart
                    // segment that has no CoArt yet. FindLast searches in list order, not Position
                    // order.
                    if (a.Content[0] == '{')
                    {
                        //The preceding segment must have this item as CoArt.
                        AudioSegment coartSegment = this.fAudioSegments.FindLast(ValidSegment);
                        if (coartSegment != null)
                        {
                            if (coartSegment.Type.Equals(AudioSegment.SegmentTypeEnum.kCoart))
                            {
                                if (coartSegment.CoArt == null)
                                {
                                    coartSegment.CoArt = coArt;
                                }
                            }
                        }
                    }
                }

                //Compute MD5 digest.  This will later be converted to a unique filename.
                MD5 md5 = MD5.Create();
                // The hash is taken over the bytes of the system default encoding, so the same
                // text could hash differently on machines with different code pages.
                byte[] md5Stream = md5.ComputeHash(Encoding.Default.GetBytes(s));

                //See http://support.microsoft.com/kb/307020
                StringBuilder md5sb = new StringBuilder();
                for (int i = 0; i < md5Stream.Length; i++)
                    md5sb.Append(md5Stream[i].ToString("x2"));

                // The 16 hash bytes become 32 lowercase hex characters, so equal TTS text of the
                // same kind always gives the same Name and URL.
                a.Name = md5sb.ToString();

                a.URL = string.Format("{0}.wav", a.Name);
                a.Position = fPosition++;

                //Has this segment already been created?
                //This is to prevent the creation of two segment objects with the same filename
                bool exists = false;
                // Names act as the identity key. On a match, the existing object is updated in
                // place and the new one is discarded, so its Library, Notes and Recorded values
                // persist. When text repeats within one parse, the later occurrence's position
                // wins.
                foreach (AudioSegment aa in fAudioSegments)
                {
                    if (aa.Name == a.Name)
                    {
                        //preserve certain properties to keep them consistent throughout the content
                        aa.Position = a.Position;
                        aa.Type = a.Type;
                        aa.BulkAudioFilename = a.BulkAudioFilename;
                        // CoArt shouldn't change. Otherwise active CoArts are erased upon recompiling
                        if (!aa.Type.Equals(AudioSegment.SegmentTypeEnum.kCoart))
                        {
                            // Non-coart segments lose any CoArt, which the '{' step above may then
                            // set again for the right neighbour.
                            aa.CoArt = null;
                        }
                        exists = true;
                        break;
                    }
                }
                if (!exists) fAudioSegments.Add(a);
                // Clears the buffer so the next segment starts empty.
                sb.Remove(0, sb.Length);
            }

        }

        /// <summary>
        /// Used with FindLast to skip segments that the current parse has not reached or placed.
        /// </summary>
        private static bool ValidSegment(AudioSegment s)
        {
            if (s.Position != -1) 
                return true;
            return false;
        }

    }

    /// <summary>
    /// Audio segment container
    /// </summary>
    [Serializable]
    public class AudioSegment
    {
        public enum SegmentTypeEnum
        {
            kStatic,
            kCoart,
            kVariable
        }

        private SegmentTypeEnum fType;
        public SegmentTypeEnum Type
        {
            get { return fType; }
            set { fType = value; }
        }

        private int fPosition;
        public int Position
        {
            get { return fPosition; }
            set { fPosition = value; }
        }

        /// <summary>
        /// Default break value per segment; nothing in this code reads it.
        /// </summary>
        private int fBreak = 150;
        public int Break
        {
            get { return fBreak; }
            set { fBreak = value; }
        }

        private int fNested = 0;
        public int Nested
        {
            get { return fNested; }
            set { fNested = value; }
        }

        private bool fRecorded = false;
        public bool Recorded
        {
            get { return fRecorded; }
            set { fRecorded = value; }
        }

        private string fContent;
        public string Content
        {
            get { return fContent; }
            set
            {
                fContent = value;
                // Calls ToLower, so assigning null throws a NullReferenceException.
                string s = fContent.ToLower();

                // filter out unicode control chars...[ \f\x02-\x1fa-z]
                s = System.Text.RegularExpressions.Regex.Replace(s, @"[\x00-\x1F]", "");

                // remove '{', '[', '}' or ']' from start and end of the string.
                s = System.Text.RegularExpressions.Regex.Replace(s, @"^(\{|\[)", "");
                s = System.Text.RegularExpressions.Regex.Replace(s, @"(\}|\])$", "");

                // remove extra spaces from within the string.
                s = System.Text.RegularExpressions.Regex.Replace(s, @"\s{2,}", " ");
                s = System.Text.RegularExpressions.Regex.Replace(s, @"\s?\.+", ".");
                s = System.Text.RegularExpressions.Regex.Replace(s, @"\s?,+", ",");
                s = System.Text.RegularExpressions.Regex.Replace(s, @"\s?!+", "!");
                s = System.Text.RegularExpressions.Regex.Replace(s, @"\s?\?+", "!");

                //remove leading punctuation
                //At times a prompt can end with a punctuation, then begin with another one.
                //The TTS of a prompt containing two successive punctuation chars will be a 0-length prompt.
                //A 0-length prompt educes an exception upon playback: "records[] is null".
                s = System.Text.RegularExpressions.Regex.Replace(s, @"^[ .,!?]+", "");

                fTTS = s.Trim();
            }
        }

        private string fTTS;
        public string TTS
        {
            get { return fTTS; }
            set { fTTS = value; }
        }

        private string fName;
        public string Name
        {
            get { return fName; }
            set { fName = value; }
        }

        private string fLibrary;             //maps to BulkAudio.LibaryName
        public string Library
        {
            get { return fLibrary; }
            set { fLibrary = value; }
        }

        private string fCoArt;          //maps to RuleName
        public string CoArt
        {
            get { return fCoArt; }
            set { fCoArt = value; }
        }

        private string fURL;            //maps BulkAudio.AudioUrl
        public string URL
        {
            get { return fURL; }
            set { fURL = value; }
        }

        private string fNotes;
        public string Notes
        {
            get { return fNotes; }
            set { fNotes = value; }
        }

        private string fBulkAudioFilename;
        public string BulkAudioFilename
        {
            get { return fBulkAudioFilename; }
            set { fBulkAudioFilename = value; }
        }
    }


    #endregion

    #region Comparers

    /// <summary>
    /// AudioComparer sorts by Handler, then by Count, both ascending. For example, (Handler 1,
    /// Count 5) sorts after (Handler 1, Count 3).
    /// </summary>
    public class AudioComparer : IComparer<AudioTransaction>
    {
        /// <summary>
        /// Compare two instances of AudioTransaction.
        /// </summary>
        /// <param name="x">First Instance</param>
        /// <param name="y">Second Instance</param>
        /// <returns></returns>
        public int Compare(AudioTransaction x, AudioTransaction y)
        {
            if (x.Handler < y.Handler)
            {
                return -1;
            }
            else if (x.Handler > y.Handler)
            {
                return 1;
            }
            else if (x.Count < y.Count)
            {
                return -1;
            }
            else if (x.Count == y.Count)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }

    public class AudioSegmentComparer : IComparer<AudioSegment>
    {
        /// <summary>
        /// Compare two instances of AudioSegment.
        /// </summary>
        /// <param name="x">First instance of AudioSegment</param>
        /// <param name="y">Second instance of AudioSegment</param>
        /// <returns>Returns -1 for an x &lt; y, 0 of they are equal, 1 for x &gt; y</returns>
        public int Compare(AudioSegment x, AudioSegment y)
        {
            // Sorts by Position, ascending, so segments dropped from the current content (Position
            // -1) sort first.
            if (x.Position < y.Position)
                return -1;

            if (x.Position == y.Position)
                return 0;

            return 1;
        }
    }

    #endregion
}
