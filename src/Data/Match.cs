using System;

namespace Sage.Data.File
{
	/// <summary>
	/// Decides which nodes of a FileSet a query takes.
	/// </summary>
	public abstract class Match
	{
		/// <summary>
		/// Accepts plain files only, no data files.
		/// </summary>
		public static readonly Match FileNode = new TypeMatch( typeof(Sage.Data.File.FileNode) );

		/// <summary>
		/// Accepts data files.
		/// </summary>
		public static readonly Match DataFileNode = new TypeMatch( typeof(Sage.Data.File.DataFileNode) );

		/// <summary>
		/// Accepts what either match accepts.
		/// </summary>
		public static Match Or(Match a, Match b)
		{
			return new OrMatch( a, b );
		}

		/// <summary>
		/// Accepts a node whose "CONDITIONS" attribute shares a flag with conds.
		/// </summary>
		public static Match Conditions(OpConditions conds)
		{
			return new ConditionsMatch( conds );
		}

		internal abstract bool Accepts(IFileSystemNode node);

		#region Matches

		private class TypeMatch : Match
		{
			private Type type;

			public TypeMatch(Type type)
			{
				this.type = type;
			}

			internal override bool Accepts(IFileSystemNode node)
			{
				return node.GetType() == type;
			}
		}

		private class OrMatch : Match
		{
			private Match a;
			private Match b;

			public OrMatch(Match a, Match b)
			{
				this.a = a;
				this.b = b;
			}

			internal override bool Accepts(IFileSystemNode node)
			{
				return a.Accepts( node ) || b.Accepts( node );
			}
		}

		private class ConditionsMatch : Match
		{
			private OpConditions conds;

			public ConditionsMatch(OpConditions conds)
			{
				this.conds = conds;
			}

			internal override bool Accepts(IFileSystemNode node)
			{
				object found = node.Attributes["CONDITIONS"];
				return found is OpConditions && ( (OpConditions)found & conds ) != 0;
			}
		}

		#endregion
	}
}
