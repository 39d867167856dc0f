/*
 * GrammarTransaction wraps one Grammar and performs every change to it inside its own store
 * transaction, committing at the end of each setter. Changing Type or Mode also rewrites the Input
 * file name so its extension and mode segment follow the new setting. The constructor that takes
 * an AudioPresentation creates a grammar with defaults whose file name fits those rewrite rules.
 * RemoveFromModel detaches the grammar and clears the wrapped reference.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Text.RegularExpressions;

namespace Caldetix.Studio.Tml
{
    public class GrammarTransaction
    {
        private Grammar fGrammar = null;

        #region Public Properties

        public GrammarTypeEnum Type
        {
            get { return fGrammar.Type; }
            // For example, with Input "Main-voice.grxml", setting ItemList gives "Main-voice.txt"
            // and setting Custom again restores ".grxml"; other types leave Input unchanged. Input
            // must not be null here, because Regex.Replace throws on a null input.
            set
            {
                using (Transaction t = fGrammar.Store.TransactionManager.BeginTransaction("update grammar type"))
                {
                    fGrammar.Type = value;

                    // change input to match type
                    
                    if (Enum.Equals(fGrammar.Type, GrammarTypeEnum.Custom))
                    {
                        fGrammar.Input = Regex.Replace(fGrammar.Input, @"\.txt$", ".grxml");
                    }
                    else if (Enum.Equals(fGrammar.Type, GrammarTypeEnum.ItemList) || 
                                Enum.Equals(fGrammar.Type, GrammarTypeEnum.ItemListBySpelling))
                    {
                        fGrammar.Input = Regex.Replace(fGrammar.Input, @"\.grxml$", ".txt");
                    }
                    t.Commit();
                }
            }
        }

        public GrammarModeEnum Mode
        {
            get { return fGrammar.Mode; }
            // Only for the three file-based types, every "-voice." or "-dtmf." segment becomes "-"
            // plus the lower-cased mode name plus "."; for example, "Main-dtmf.txt" with Mode
            // Voice becomes "Main-voice.txt".
            set
            {
                using (Transaction t = fGrammar.Store.TransactionManager.BeginTransaction("update grammar mode"))
                {
                    fGrammar.Mode = value;

                    // change the input to match mode

                    if (    Enum.Equals(fGrammar.Type, GrammarTypeEnum.Custom) ||
                            Enum.Equals(fGrammar.Type, GrammarTypeEnum.ItemList) ||
                            Enum.Equals(fGrammar.Type, GrammarTypeEnum.ItemListBySpelling))
                    {
                        string replacement = string.Format("-{0}.", fGrammar.Mode.ToString().ToLower());
                        fGrammar.Input = Regex.Replace(fGrammar.Input, @"-(?:voice|dtmf)\.", replacement);
                    }

                    t.Commit();
                }
            }
        }

        public string Input
        {
            get { return fGrammar.Input; }
            // Sets Input as given; unlike the Type and Mode setters, nothing else is adjusted.
            set { using (Transaction t = fGrammar.Store.TransactionManager.BeginTransaction("update grammar input")) { fGrammar.Input = value; t.Commit(); } }
        }

        #endregion

        /// <summary>
        /// A null wrapped grammar makes this a no-op, so calling it twice is harmless; after
        /// removal the Type, Mode and Input accessors must not be used, since they read through the
        /// cleared field.
        /// </summary>
        public void RemoveFromModel(AudioPresentation ap)
        {
            if (null == fGrammar) return;

            using (Transaction t = this.fGrammar.Store.TransactionManager.BeginTransaction("remove ui grammar"))
            {
                ap.Grammars.Remove(fGrammar);
                t.Commit();
            }

            this.fGrammar = null;
        }

        public Grammar Grammar { get { return this.fGrammar; } }
       
        /// <summary>
        /// Wraps an existing grammar without opening a transaction.
        /// </summary>
        public GrammarTransaction(Grammar grammar)
        {
            this.fGrammar = grammar;
        }

        /// <summary>
        /// Creation, defaults and linking all happen in one transaction and commit together.
        /// </summary>
        public GrammarTransaction(AudioPresentation ap)
        {
            using (Transaction t = ap.Store.TransactionManager.BeginTransaction("add ui grammar"))
            {
                this.fGrammar = new Grammar(ap.Partition);

                // set default grammar values
                this.fGrammar.Type = GrammarTypeEnum.Custom;
                this.fGrammar.Mode = GrammarModeEnum.Voice;
                // The "name-voice.grxml" shape matches the patterns the Type and Mode setters
                // rewrite.
                this.fGrammar.Input = string.Format(@"{0}-voice.grxml", ap.Presentation.EncodedName);

                // add grammar to presentation
                ap.Grammars.Add(this.fGrammar);

                t.Commit();
            }
        }
    }
}
