using System;

namespace Melrelix.Location.Elements.Char
{
	/// <summary>
	/// Тип характера
	/// </summary>
	public enum CharType
	{
		/// <summary>
		/// Первый тип (красный)
		/// </summary>
		RED = 0,
		/// <summary>
		/// Второй тип (фиолетовый)
		/// </summary>
		PURPLE = 1,
		GIRL = PURPLE
	}
}
