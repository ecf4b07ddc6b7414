/*
 * Base class for photo processors, which register themselves in a static list when constructed.
 * The static lookups read that list: Default picks by type, FindByName by InternalName, and
 * AllProcessors sorts by Order. The photo database and user interface are shared statics set once
 * through their setters. SetPhotoDatabase must run before CurrentPhotoSet is assigned, because
 * that setter reads the database's config. The template properties parse an embedded XAML resource
 * named after the concrete class.
 */
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Shell;
using System.Xml.Serialization;

namespace PhotoLib
{
	public abstract class PhotoProcessor : IPhotoProcessor
	{
		/// <summary>
		/// Shared by all processors; each one adds itself when it is constructed. ClearExtensions
		/// empties it, and FindByName then throws because it falls back on First().
		/// </summary>
		static List<IPhotoProcessor> extensions = new List<IPhotoProcessor>();
		[XmlIgnore]
		List<Photo> currentSet;
		IExtensionSettings settings;
		static IPhotoDatabase photoDatabase;
		static IUserInterface userInterface;
		int mOrder;

		public abstract IExtensionSettings CreateNewSettings();

		public abstract string DisplayName { get; }

		public abstract void OnPhotoListLoaded();

		public abstract void OnPhotoListUnloaded();

		public static T Default<T>() where T: class
		{
			// Returns the first registered processor of type T in registration order, or null if
			// there is none.
			return extensions.OfType<T>().FirstOrDefault();
		}


		public static PhotoProcessor FindByName(string name)
		{
			PhotoProcessor p;
			// Matches on InternalName, which defaults to the class name; with no match, the first
			// registered processor is returned.
			p = (PhotoProcessor)(from ext in extensions
                where ext.InternalName == name
                select ext).FirstOrDefault<IPhotoProcessor>();
			// if processor cannot be found, return a default one
			if(p == null)
				p = (PhotoProcessor)extensions.First();
			return p;
		}

		public PhotoProcessor(int order)
		{
			this.mOrder = order;
			// Registration happens on every construction, so each instance stays in the shared
			// list until ClearExtensions runs.
			extensions.Add(this);
		}

		public virtual bool HasOwnEnhanceWindow { 
			get { return true; } 
		}

		public virtual void ProcessInExternalWindow ()
		{
		}

		public virtual ICommand ExternalWindowCommand {
			get { return null; }
		}

		public static void SetPhotoDatabase(IPhotoDatabase pdb)
		{
			PhotoDatabase = pdb;
		}
		public static IPhotoDatabase PhotoDatabase { get { return photoDatabase; } private set { photoDatabase = value; } }

		public static void SetUserInterface(IUserInterface ui)
		{
			UserInterface = ui;
		}
		public static IUserInterface UserInterface { get { return userInterface; } private set { userInterface = value; } }

		[XmlIgnore]
		public int Order { get { return this.mOrder; } private set { this.mOrder = value; } }

		[XmlIgnore]
		public IEnumerable<Photo> CurrentPhotoSet
		{
			get { return this.currentSet; }
			set {
				// ToList copies the incoming sequence, so later changes to the source do not reach
				// the processor; a null value makes ToList throw.
				this.currentSet = value.ToList(); 
				if(this.HasOwnEnhanceWindow)
				{
					foreach(Photo p in this.currentSet)
					{
						// Loads the performance and detail images for each photo up front, through
						// PhotoDatabase.Config.
						p.GetDetailImageForPerformanceMode(PhotoDatabase.Config);
					}
				}
			}
		}

		public void Init(IExtensionSettings settings)
		{
			this.Settings = settings;
		}
		
		public virtual void CleanUp ()
		{
		}
		
		public IExtensionSettings Settings {
			get { return this.settings; }
			set { this.settings = value; }
		}

		public DataTemplate SettingsUI
		{
			get { return this.GetDataTemplate("ExtensionSettingsControl"); }
		}

		public DataTemplate ProcessingUI
		{
			get { return this.GetDataTemplate("ExtensionProcessingControl"); }
		}

		public DataTemplate SimpleSettingUI
		{
			// Uses the same key as SettingsUI but returns an empty template instead of null.
			get { return this.GetDataTemplate("ExtensionSettingsControl") ?? new DataTemplate(); }
		}

		public DataTemplate ExtensionIcon
		{
			get { return this.GetDataTemplate("ExtensionIcon") ?? new DataTemplate(); }
		}

		DataTemplate GetDataTemplate(string resourceKey)
		{
      // The lookup is exact, so a processor class named Rotation needs a manifest resource named
      // "Rotation.xaml"; the file is parsed again on every call.
      Stream res = this.GetType().Assembly.GetManifestResourceStream(this.GetType().Name + ".xaml");
			if (res == null)
				return null;
			var context = new ParserContext();
			// Maps the default and x prefixes to the WPF XAML namespaces and sys to the core
			// library's System namespace, so the resource can use them.
			context.XamlTypeMapper = new System.Windows.Markup.XamlTypeMapper(new string[0]);
		    context.XamlTypeMapper.AddMappingProcessingInstruction("sys", "System", typeof(string).Assembly.FullName);
			context.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
			context.XmlnsDictionary.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");
      var template = System.Windows.Markup.XamlReader.Load(res, context);
			res.Dispose();
			// The resource root must be a ResourceDictionary, or this cast throws; a missing key
			// gives null.
			DataTemplate dt = ((ResourceDictionary)template)[resourceKey] as DataTemplate;
			if (dt == null)
				return null;
			return dt;
		}

		public virtual string InternalName
		{ 
			get 
			{
				return this.GetType().Name;
			}
		}

		public IEnumerable<string> ProcessPhotos ()
		{
			return null;
		}

		[XmlIgnore]
		public static IEnumerable<IPhotoProcessor> AllProcessors
		{
			get 
			{
				// OrderBy is stable, so processors with equal Order keep their registration order,
				// and the list is sorted again on each enumeration.
				return extensions.OrderBy(p => p.Order);
			}
		}

		public virtual void OnMouseMoved()
		{
		}

		public virtual void OnMouseDown()
		{
		}

		public virtual void OnKeyDown()
		{
		}

		public virtual void Pause()
		{
		}
	
		public virtual void Resume()
		{
		}


		public static void ClearExtensions()
		{
			extensions.Clear();
		}
	}
}
