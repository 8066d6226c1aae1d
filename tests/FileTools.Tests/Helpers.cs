using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Sage.Data.File;

// The controls run on one UI thread.
[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

namespace FileTools.Tests
{
	/// <summary>
	/// Sample files, and controls hosted on a shown form as a program hosts them.
	/// </summary>
	internal class Helpers
	{
		private static string sampleFolder;

		/// <summary>
		/// A folder holding a.txt, sub/b.txt, the data file Sales.dat and its part
		/// Sales-data/part1, made once a run.
		/// </summary>
		public static string SampleFolder
		{
			get
			{
				if ( sampleFolder == null )
				{
					sampleFolder = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() );
					foreach ( string name in new string[] { "a.txt", "sub/b.txt", "Sales.dat", "Sales-data/part1" } )
					{
						string path = Path.Combine( sampleFolder, name );
						Directory.CreateDirectory( Path.GetDirectoryName( path ) );
						File.WriteAllText( path, name );
					}
				}
				return sampleFolder;
			}
		}

		/// <summary>
		/// The node of the set whose file has the given name.
		/// </summary>
		public static IFileSystemNode Node(FileSet files, string name)
		{
			foreach ( IFileSystemNode node in files.Match( Match.Or( Match.FileNode, Match.DataFileNode ) ) )
			{
				if ( node.Name.BasenameExt == name )
					return node;
			}
			throw new ArgumentException( name );
		}

		public static Form Show(Control control)
		{
			Form form = new Form();
			control.Dock = DockStyle.Fill;
			form.Controls.Add( control );
			form.Show();
			Application.DoEvents();
			return form;
		}

		public static object Field(object target, string name)
		{
			return Field( target.GetType(), target, name );
		}

		public static object Field(Type type, object target, string name)
		{
			return type.GetField( name, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( target );
		}

		/// <summary>
		/// Calls a private method.
		/// </summary>
		public static void Call(object target, string method)
		{
			target.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( target, null );
		}

		/// <summary>
		/// Calls a protected event method, such as OnDoubleClick, as a user's action would.
		/// </summary>
		public static void Raise(Control control, string method, EventArgs e)
		{
			control.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.NonPublic, null,
				new Type[] { e.GetType() }, null ).Invoke( control, new object[] { e } );
		}
	}

	/// <summary>
	/// Runs an action on a control's thread once a modal loop, such as a message box's or a
	/// menu's, has had time to start.
	/// </summary>
	internal class Later
	{
		private Control control;
		private MethodInvoker action;

		public Later(Control control, MethodInvoker action)
		{
			this.control = control;
			this.action = action;
			new Thread( new ThreadStart( Run ) ).Start();
		}

		private void Run()
		{
			Thread.Sleep( 500 );
			control.BeginInvoke( action );
		}
	}
}
