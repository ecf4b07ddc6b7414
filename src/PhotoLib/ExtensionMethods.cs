/*
 * Extension methods that toggle the main window's root panel, read pending edits out of a binding
 * group, fetch per-photo values from extension settings looked up by type name, and load a photo's
 * images on demand. Each image method rebuilds an image only when it is missing or its source
 * string differs from the path it should have, so calling them again for the same photo reuses
 * what is already cached.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Data;
using System.Runtime.CompilerServices;
using Microsoft.CSharp;

namespace PhotoLib
{
    public static class ExtensionMethods
    {
        public static void DisableUserInterface(this Application app)
        {
            Window mainWin = app.MainWindow;
            // The window's content must be a Panel, or this cast throws; IsEnabled is inherited in
            // WPF, so every control inside the panel is disabled with it.
            Panel p = (Panel)mainWin.Content;
            p.IsEnabled = false;
        }

				public static void EnableUserInterface(this Application app)
        {
            Window mainWin = app.MainWindow;
            Panel p = (Panel)mainWin.Content;
            p.IsEnabled = true;
        }

					public static bool IsDemoVersion(this Application app)
        {
					return false;
				}

				public static bool IsCorporateVersion(this Application app)
        {
					return false;
				}

		public static T GetUserValue<T>(this BindingGroup bg, object item, string propertyName)
        {
            // First throws if no binding in the group targets this item and property path.
            BindingExpression expr = bg.BindingExpressions.OfType<BindingExpression>().First(e => e.DataItem == item && e.ParentBinding.Path.Path == propertyName);
            Binding bind = expr.ParentBinding;
            // Takes the control's current, possibly uncommitted value and runs it back through the
            // binding's converter, so the binding must have a converter; target type and culture
            // are passed as null.
            return (T)bind.Converter.ConvertBack(expr.Target.GetValue(expr.TargetProperty), null, bind.ConverterParameter, null);
        }

		public static int GetRotation(this IExtensionSettings settings, Photo p)
		{
			return Extensions.Try(() => settings.GetUserValue<int>(p, "Rotation"));
		}

		public static int GetRotation(this IAppConfig conf, Photo p)
		{
			// The settings are found under the Rotation type's simple name.
			return conf.GetSettingsOfExtension(typeof(Rotation).Name).GetRotation(p);
		}

		public static int GetDirectoryIndex(this IAppConfig config, Photo p)
		{
			return p.GetDirectoryIndex(config.GetSettingsOfExtension(typeof(FolderExtension).Name));
		}

		public static void GetThumbnail(this Photo p, IAppConfig config)
		{
			// The cached thumbnail is kept only if its source string equals the resized "thumb"
			// path; otherwise it is replaced.
			if(p.ThumbNail == null || p.ThumbNail.UriSource == null || p.ThumbNail.UriSource.ToString() != FileAccess.GetResizedPath(p.FileName, "thumb"))
			{
				p.ThumbNail = new BitmapImage(new Uri(FileAccess.GetResizedPath(p.FileName, "thumb")));
				// Freezing makes the bitmap read-only, so it can be shared across threads.
				p.ThumbNail.Freeze();
			}
		}

		public static void GetDetailImageForPerformanceMode(this Photo p, IAppConfig config)
		{
			if(p.PerformanceDetailImage == null || p.PerformanceDetailImage.UriSource == null || p.PerformanceDetailImage.UriSource.ToString() != DatabaseManager.Im.GetImageForPerformanceMode(p.FileName))
			{
				p.PerformanceDetailImage = FileAccess.LoadThumbnail(DatabaseManager.Im.GetImageForPerformanceMode(p.FileName));
			}

			// The detail image is compared with the photo's own file name, not with a resized
			// path.
			if(p.DetailImage == null || p.DetailImage.UriSource == null || p.DetailImage.UriSource.ToString() != p.FileName)
			{
				p.DetailImage = FileAccess.LoadThumbnail(p.FileName);
			}
		}
	}
}
