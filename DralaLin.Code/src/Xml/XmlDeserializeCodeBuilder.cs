using System;


namespace DralaLin.Code.Xml
{
	/// <summary>
	/// Class used to build a source package from Xml serialization.
	/// </summary>
	public class XmlDeserializeCodeBuilder : DralaLin.Code.Generation.ICodeBuilder
	{
		#region Public Events

		public event DralaLin.Code.Generation.ProgressHandler Progress;

		#endregion

		#region Private Fields

		private string xml = null;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public XmlDeserializeCodeBuilder()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="xml">The xml that describes the package.</param>
		public XmlDeserializeCodeBuilder(string xml):this()
		{
			this.xml = xml;
		}

		#endregion

		#region Public Properties

		public string Xml
		{
			get{ return xml; }
			set{ xml = value; }
		}

		#endregion

		#region Implementation of ICodeBuilder

		/// <summary>
		/// Returns null when deserialization throws; errors surface only through Progress messages,
		/// never as exceptions.
		/// </summary>
		public DralaLin.Code.Package Build()
		{
			DralaLin.Code.Serialization.PackageSerializer ser = new DralaLin.Code.Serialization.PackageSerializer();

			Package pkg = null;
			try
			{
				if(Progress != null) Progress(this, new DralaLin.Code.Generation.ProgressArgs(1, 0, "Starting deserialization..."));

				pkg = ser.Deserialize(xml);
				// XmlSerializer adds the imports it reads to the "System" every new namespace starts with.
				foreach(Namespace ns in pkg.Namespaces)
				{
					ns.Imports.RemoveAt(0);
					if(!ns.Imports.Contains("System")) ns.Imports.Insert(0, "System");
				}

				if(Progress != null)Progress(this, new DralaLin.Code.Generation.ProgressArgs(1, 1, "Deserialized successfully."));
			}
			catch (Exception e)
			{
				// Reports the outer message first, then each inner exception in turn.
				for(Exception ee = e;ee!=null;ee = ee.InnerException)
				{
					if(Progress != null) Progress(this, new DralaLin.Code.Generation.ProgressArgs(1, 0, ee.Message));
				}
			}

			// Terminate builder.
			if(Progress != null) Progress(this, new DralaLin.Code.Generation.ProgressArgs(1, 0, string.Empty));

			return pkg;
		}

		#endregion
	}
}
