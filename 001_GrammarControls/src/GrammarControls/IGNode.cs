using System.Xml;

namespace GrammarControls
{
	/// <summary>
	/// A node of a prefix tree: it can be compared with another node and written as SRGS.
	/// </summary>
	public interface IGNode
	{
		void SaveSRGS(XmlWriter xmlWriter);
		/// <summary>
		/// Structural comparison with another node; an overload, separate from object.Equals.
		/// </summary>
		bool Equals(IGNode node2);
	}
}
