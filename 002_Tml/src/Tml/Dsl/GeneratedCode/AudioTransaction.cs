/*
 * Wraps an Audio model element so that each property change runs in its own store transaction and
 * is committed at once. An instance either wraps an existing Audio or creates a new one and adds
 * it to an AudioPresentation. RemoveFromModel detaches the element and clears the wrapped
 * reference. Setting Content also rebuilds the element's XML from parsed audio segments.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Text;
using Microsoft.VisualStudio.Modeling;

namespace Caldetix.Studio.Tml
{
	public class AudioTransaction
	{

		private Audio fAudio = null;

		public Audio Audio { get { return fAudio; } }

		public AudioHandlerEnum Handler
		{
			get { return fAudio.Handler; }
			set
			{
				using (Transaction t = fAudio.Store.TransactionManager.BeginTransaction("update audio handler"))
				{
					fAudio.Handler = value;
					t.Commit();
				}
			}
		}

		public short Count
		{
			get { return fAudio.Count; }
			set
			{
				using (Transaction t = fAudio.Store.TransactionManager.BeginTransaction("update audio count"))
				{
					// Negative input is stored as its magnitude, so -3 becomes 3. short.MinValue
					// makes Math.Abs throw OverflowException.
					fAudio.Count = (short)Math.Abs(value);
					t.Commit();
				}
			}
		}

		public Boolean Mark
		{
			get { return fAudio.Mark; }
			set
			{
				using (Transaction t = fAudio.Store.TransactionManager.BeginTransaction("update audio mark"))
				{
					fAudio.Mark = value;
					t.Commit();
				}
			}
		}

		public String Content
		{
			get { return fAudio.Content; }
			set
			{
				AudioContents ac;
				XmlSerializer xsAudioContents = new XmlSerializer(typeof(AudioContents));
				MemoryStream stream;

				// Existing XML is deserialized so the parsed content is merged into the stored
				// segments. Empty XML starts from a fresh AudioContents.
				if (fAudio.XML.Length > 0)
				{
					UTF8Encoding utf8 = new UTF8Encoding();
					stream = new MemoryStream(utf8.GetBytes(fAudio.XML));
					ac = (AudioContents)xsAudioContents.Deserialize(stream);
				}
				else
				{
					ac = new AudioContents();
				}
				
				ac.ParseAudioContent(value);
				ac.AudioSegments.Sort(new AudioSegmentComparer());
				int current = 0;
				foreach (AudioSegment segment in ac.AudioSegments)
				{
					if (segment.Position == -1) current++;
				}
				// This drops the first N entries, where N is the number of Position -1 segments.
				// For example, positions -1, 4, -1 give N=2.
				if (current > 0) ac.AudioSegments.RemoveRange(0, current);

				stream = new MemoryStream();
				xsAudioContents.Serialize(stream, ac);

				// Content and XML are set in one transaction, so they change together.
				using (Transaction t = fAudio.Store.TransactionManager.BeginTransaction("updating audio xml"))
				{
					fAudio.Content = value;
					fAudio.XML = Encoding.UTF8.GetString(stream.ToArray());
					t.Commit();
				}
			}
		}

		public void RemoveFromModel(AudioPresentation ap)
		{
			// A second call does nothing, because fAudio is already null.
			if (null == fAudio) return;
			
			using (Transaction t = fAudio.Store.TransactionManager.BeginTransaction("remove ui audio content"))
			{
				ap.Audio.Remove(fAudio);
				t.Commit();
			}
			fAudio = null;
		}

		public AudioTransaction(Audio audio)
		{
			fAudio = audio;
		}

		public AudioTransaction(AudioPresentation ap)
		{
			using (Transaction t = ap.Store.TransactionManager.BeginTransaction("add ui audio"))
			{
				fAudio = new Audio(ap.Partition);
				fAudio.Count = 1;
				ap.Audio.Add(fAudio);
				t.Commit();
			}
		}

		public static Array GetLanguages(Presentation presentation, out AudioPresentation ap)
		{
			ArrayList list = new ArrayList();
			ap = null;
			// ap keeps the first AudioPresentation found. Later ones only add their language.
			bool pFlag = false;

			foreach (PresentationBase pb in presentation.PresentationBases)
			{
				if (pb is AudioPresentation)
				{
					if (!pFlag)
					{
						ap = pb as AudioPresentation;
						pFlag = true;
					}
					list.Add(pb.Language);
				}
			}
			// The list is sorted before the add-new entry is appended, so that entry stays last.
			// With no audio presentations, only that entry is returned and ap stays null.
			list.Sort();
			list.Add("-- Add New Language --");

			return list.ToArray();
		}
	}
}
