using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Writes the picture of a Tml model's diagram to an image file.
	/// </summary>
	internal class DiagramExporter
	{
		private IServiceProvider fServiceProvider;

		public DiagramExporter(IServiceProvider serviceProvider)
		{
			fServiceProvider = serviceProvider;
		}

		/// <summary>
		/// Loads the model and its diagram (modelFile + ".diagram") and writes the diagram's picture to
		/// outputFolder\&lt;model name&gt;.&lt;format extension&gt;; an existing picture is replaced only when overwrite is set.
		/// </summary>
		/// <returns>The path of the picture.</returns>
		public string ExportDiagram(string modelFile, string outputFolder, ImageFormat format, bool overwrite)
		{
			string imageFile = Path.Combine(outputFolder, Path.GetFileNameWithoutExtension(modelFile) + GetExtension(format));
			if (File.Exists(imageFile) && !overwrite)
			{
				return imageFile;
			}

			using (Store store = new Store(fServiceProvider, typeof(CoreDesignSurfaceDomainModel), typeof(TmlDomainModel)))
			{
				TmlDomainModel.EnableDiagramRules(store);
				SerializationResult result = new SerializationResult();
				VoiceApplicationModel model = TmlSerializationHelper.Instance.LoadModelAndDiagram(result, store, modelFile, modelFile + ".diagram", null, null);
				if (model == null)
				{
					throw new InvalidOperationException("Failed to load model: " + modelFile);
				}
				ReadOnlyCollection<TmlDiagram> diagrams = store.ElementDirectory.FindElements<TmlDiagram>();
				if (diagrams.Count == 0)
				{
					throw new InvalidOperationException("The model has no diagram: " + modelFile);
				}
				TmlDiagram diagram = diagrams[0];
				using (Bitmap bitmap = diagram.CreateBitmap(diagram.NestedChildShapes, Diagram.CreateBitmapPreference.FavorClarityOverSmallSize))
				{
					Directory.CreateDirectory(outputFolder);
					bitmap.Save(imageFile, format);
				}
			}
			return imageFile;
		}

		private static string GetExtension(ImageFormat format)
		{
			return format.Equals(ImageFormat.Jpeg) ? ".jpg" : "." + format.ToString().ToLowerInvariant();
		}
	}
}
