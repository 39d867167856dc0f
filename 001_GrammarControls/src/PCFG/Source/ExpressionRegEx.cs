using System;
using System.Diagnostics;

namespace GrammarControls
{
	/// <summary>
	/// This class represents a character within a character group
	/// </summary>
	public class ExpressionChar : ExpressionGroupElement
	{
		char m_character;
		/// <summary>
		/// True when the character was written escaped, as in '\-'. It only changes what
		/// IsRangeSeparator reports and plays no part in equality.
		/// </summary>
		bool m_bSimpleEsc;

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="character">Character( e.g. 'a', '-' ...)</param>
		/// <param name="bSimpleEsc">
		/// true if expression like '\-', else false.
		/// </param>
		public ExpressionChar( char character, Boolean bSimpleEsc )
		{
			m_character = character;
			m_bSimpleEsc = bSimpleEsc;
		}

		/// <summary>
		/// Gets the character represented by this instance.
		/// </summary>
		/// <returns>The character represented by this instance.</returns>
		public char GetChar()
		{
			return m_character;
		}

		/// <summary>
		/// Tests equality between this instance and the one specified.
		/// </summary>
		/// <param name="rts">
		/// <see cref="ExpressionChar"/> to compare to.
		/// </param>
		/// <returns>
		/// True if the values are identical, otherwise false.
		/// </returns>
		public virtual bool Equals( ExpressionChar rts )
		{
			if( rts == null )
				return false;

			// The escape flag is ignored, so an escaped '-' and a plain '-' compare equal.
			return m_character == rts.GetChar();
		}

		/// <summary>
		/// Tests equality between this instance and the one specified.
		/// </summary>
		/// <param name="rts">
		/// A <see cref="ExpressionGroupElement"/> to compare to.  This
		/// method has the same semantics as 
		/// <see cref="ExpressionChar.Equals(GrammarControls.ExpressionChar)"/>, but
		/// it requires that <paramref name="rts"/> is an instance of 
		/// <see cref="ExpressionChar"/>.
		/// </param>
		/// <returns>
		/// True if the values are identical, otherwise false.
		/// </returns>
		public override bool Equals( ExpressionGroupElement rts )
		{
			if( rts == null )
				return false;

			// Requires the exact same runtime type, so an instance of a derived class never equals
			// one of this class, even with the same character.
			if( rts.GetType() != GetType() )
				return false;

			return Equals( (ExpressionChar)rts );
		}

		/// <summary>
		/// Determines whether or not this character should be 
		/// considered a range separator ('-') or an actual
		/// character.
		/// </summary>
		/// <returns>
		/// True if it is a range separator, otherwise false.
		/// </returns>
		public bool IsRangeSeparator()
		{
			// Only an unescaped '-' separates a range. '\-' is a literal character.
			return ( '-' == m_character && false == m_bSimpleEsc );
		}

		public override string ToString()
		{
			// Each element prints on its own line with a trailing CRLF.
			string buff = Convert.ToString(m_character) + "\r\n";
			return buff;
		}
	}

	/// <summary>
	/// This class represents a character range( e.g. 'a-z', '0-`', etc ).
	/// </summary>
	public class ExpressionCharRange : ExpressionGroupElement
	{
		char m_wcFrom;
		char m_wcTo;

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="wcFrom">
		/// The first character in the range, this should never be
		/// greater than <paramref name="wcTo"/> in terms of ASCII value.
		/// </param>
		/// <param name="wcTo">
		/// The character represented by this instance.
		/// </param>
		public ExpressionCharRange( char wcFrom, char wcTo )
		{
			m_wcFrom = wcFrom;
			m_wcTo = wcTo;
			
			// This is checked only in debug builds. A release build stores a reversed range as
			// given.
			Debug.Assert( m_wcFrom <= m_wcTo );
		}

		/// <summary>
		/// Gets the starting character of this character range
		/// expression.
		/// </summary>
		/// <returns></returns>
		public char GetCharFrom()
		{
			return m_wcFrom;
		}

		/// <summary>
		/// Gets the ending character of this character range
		/// expression.
		/// </summary>
		/// <returns></returns>
		public char GetCharTo()
		{
			return m_wcTo;
		}

		/// <summary>
		/// Tests equality between this instance and that of the one specified.
		/// </summary>
		/// <param name="rts"> <see cref="ExpressionCharRange"/> to compare to.</param>
		/// <returns>
		/// True of the values are identical, otherwise false.
		/// </returns>
		public virtual bool Equals( ExpressionCharRange rts )
		{
			if( rts == null )
				return false;

			// Both bounds must match, so 'a-z' and 'a-y' differ.
			return m_wcFrom == rts.GetCharFrom() && 
				   m_wcTo == rts.GetCharTo() ;
		}

		/// <summary>
		/// Tests equality between this instance and the one specified.
		/// </summary>
		/// <param name="rts">
		/// A <see cref="ExpressionGroupElement"/> to compare to.  This
		/// method has the same semantics as 
		/// <see cref="ExpressionCharRange.Equals(GrammarControls.ExpressionCharRange)"/>, but
		/// it requires that <paramref name="rts"/> is an instance of 
		/// <see cref="ExpressionCharRange"/>.
		/// </param>
		/// <returns>
		/// True if the values are identical, otherwise false.
		/// </returns>
		public override bool Equals( ExpressionGroupElement rts )
		{
			if( rts == null )
				return false;

			if( GetType() != rts.GetType() )
				return false;

			return Equals( (ExpressionCharRange)rts );
		}

		public override string ToString()
		{
			string buff = "CharRange\r\n";
			// For 'a' and 'z' this yields "CharRange\r\na-z\r\n".
			buff = buff + GetCharFrom() + "-" + GetCharTo() + "\r\n";
			return buff;
		}
	}

	/// <summary>
	/// This class represents a quantifier( i.e. • ( dot ), ? ( question mark ), * ( asterisk ), + ( plus .. addition ) or { } ( curly braces ) )
	/// in a regular expression.
	/// </summary>
	public class ExpressionQuantifier
	{

	}
}
