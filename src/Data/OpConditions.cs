using System;

namespace Sage.Data.File
{
	/// <summary>
	/// What a file operation found on a node.
	/// </summary>
	[Flags]
	public enum OpConditions
	{
		None = 0,
		DestinationExists = 1
	}
}
