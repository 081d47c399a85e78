using System;
using System.Windows;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Documents;

namespace BlackBoxWPF
{
    /// <summary>
    /// Provides a dependency property that may be set to a resource ID instead of
    /// a raw value.
    /// </summary>
    public static class LocalizationProvider
    {
        /// <summary>
        /// Holds a list of objects whose strings have been set locally.
        /// </summary>
        private static List<DependencyObject> _contentObjects;
        /// <summary>
        /// Only objects whose key resolved are listed, so UpdateAllObjects skips keys that never
        /// matched. Entries are never removed, which keeps their objects alive.
        /// </summary>
        private static List<DependencyObject> _titleObjects;
        private static List<DependencyObject> _textObjects;

        /// <summary>
        /// Identifies the LocalizationProvider.ContentID dependency property.
        /// </summary>
        public static DependencyProperty ContentIDProperty;
        public static DependencyProperty TitleIDProperty;
        public static DependencyProperty TextIDProperty;

        static LocalizationProvider()
        {
            // Attached so any element can carry a resource key; AffectsArrange makes layout rerun
            // when the key changes.
            ContentIDProperty = DependencyProperty.RegisterAttached("ContentID",
                typeof(string), typeof(LocalizationProvider),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsArrange,
                    new PropertyChangedCallback(OnContentIDChanged)));

            TitleIDProperty = DependencyProperty.RegisterAttached("TitleID",
                typeof(string), typeof(LocalizationProvider),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsArrange,
                    new PropertyChangedCallback(OnTitleIDChanged)));

            TextIDProperty = DependencyProperty.RegisterAttached("TextID",
                typeof(string), typeof(LocalizationProvider),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsArrange,
                    new PropertyChangedCallback(OnTextIDChanged)));

            _contentObjects = new List<DependencyObject>();
            _titleObjects = new List<DependencyObject>();
            _textObjects = new List<DependencyObject>();
        }

        /// <summary>
        /// Looks up the new key from change args; returns null when the key or resource is missing,
        /// since lookup exceptions are swallowed.
        /// </summary>
        private static string GetString(DependencyPropertyChangedEventArgs e)
        {
            // A new manager is built for every change; the base name must match the embedded
            // resource.
            ResourceManager res = new ResourceManager("BlackBoxWPF.LocalizationResource", Assembly.GetExecutingAssembly());

            string val = null;

            try
            {
                val = res.GetString(e.NewValue as string, CultureInfo.CurrentUICulture);
            }
            catch (Exception)
            {
            }

            return val;
        }

        /// <summary>
        /// Same lookup with a shared manager; a null key throws inside and yields null.
        /// </summary>
        private static string GetString(ResourceManager res, string key)
        {
            string val = null;

            try
            {
                val = res.GetString(key, CultureInfo.CurrentUICulture);
            }
            catch (Exception)
            {
            }

            return val;
        }

        /// <summary>
        /// Re-reads every registered key in the current UI culture, so call it after changing
        /// CultureInfo.CurrentUICulture. A missing string here writes null, blanking the text.
        /// </summary>
        public static void UpdateAllObjects()
        {
            ResourceManager res = new ResourceManager("BlackBoxWPF.LocalizationResource", Assembly.GetExecutingAssembly());

            foreach (DependencyObject obj in _contentObjects)
            {
                ContentControl c = obj as ContentControl;
                if (c == null)
                {
                    // Cannot happen for objects added by OnContentIDChanged, which only adds
                    // ContentControls.
                    throw new InvalidCastException(String.Format("Type '{0}' does not derive from type 'ContentControl'.", obj.GetType().FullName));
                }

                string key = obj.GetValue(LocalizationProvider.ContentIDProperty) as string;
                string str = GetString(res, key);
                c.SetValue(ContentControl.ContentProperty, str);
            }

            foreach (DependencyObject obj in _titleObjects)
            {
                Window w = obj as Window;
                Page p = obj as Page;
                if (w == null && p == null)
                {
                    throw new InvalidCastException(String.Format("Type '{0}' does not derive from type 'Window' or 'Page'.", obj.GetType().FullName));
                }

                string key = obj.GetValue(LocalizationProvider.TitleIDProperty) as string;
                string str = GetString(res, key);

                if (w != null)
                {
                    w.SetValue(Window.TitleProperty, str);
                }

                if (p != null)
                {
                    p.SetValue(Page.TitleProperty, str);
                }
            }

            foreach (DependencyObject obj in _textObjects)
            {
                TextBlock t = obj as TextBlock;
                Run r = obj as Run;
                if (t == null && r == null)
                {
                    throw new InvalidCastException(String.Format("Type '{0}' does not derive from type 'TextBlock' or 'Run'.", obj.GetType().FullName));
                }

                string key = obj.GetValue(LocalizationProvider.TextIDProperty) as string;
                string str = GetString(res, key);

                if (t != null)
                {
                    t.SetValue(TextBlock.TextProperty, str);
                }

                if (r != null)
                {
                    r.Text = str;
                }
            }
        }


        /// <summary>
        /// Gets the value of the LocalizationProvider.ContentID property for the given object.
        /// </summary>
        /// <param name="obj">The dependency object whose LocalizationProvider.ContentID
        /// property is being queried.</param>
        /// <returns>The value of the LocalizationProvider.ContentID property for the
        /// given dependency object.</returns>
        public static string GetContentID(DependencyObject obj)
        {
            return (string)obj.GetValue(ContentIDProperty);
        }

        /// <summary>
        /// Sets the value of the LocalizationProvider.ContentID property for the given object.
        /// </summary>
        /// <param name="obj">The dependency object whose LocalizationProvider.ContentID
        /// property is being set.</param>
        /// <param name="value">The value of the LocalizationProvider.ContentID property
        /// for the given dependency object.</param>
        public static void SetContentID(DependencyObject obj, string value)
        {
            obj.SetValue(ContentIDProperty, value);
        }


        /// <summary>
        /// PropertyChangedCallback for LocalizationProvider.ContentID. It is called whenever the
        /// associated property is changed.
        /// </summary>
        /// <param name="obj">The dependency object whose LocalizationProvider.ContentID
        /// property has changed.</param>
        /// <param name="e">The event args associated with the change.</param>
        private static void OnContentIDChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Setting the key on the wrong element type throws at once rather than being ignored.
            if (obj == null) throw new ArgumentNullException("obj");

            ContentControl c = obj as ContentControl;
            if (c == null)
            {
                throw new InvalidCastException(String.Format("Type '{0}' does not derive from type 'ContentControl'.", obj.GetType().FullName));
            }

            string str = GetString(e);
            // If the key does not resolve, the existing content is left as is and the object is
            // not tracked.
            if (str != null)
            {
                c.SetValue(ContentControl.ContentProperty, str);
                // Contains keeps the list free of duplicates when the key is set more than once;
                // it is a linear scan.
                if (!_contentObjects.Contains(obj))
                {
                    _contentObjects.Add(obj);
                }
            }
        }

        /// <summary>
        /// Gets the value of the LocalizationProvider.TitleID property for the given object.
        /// </summary>
        /// <param name="obj">The dependency object whose LocalizationProvider.TitleID
        /// property is being queried.</param>
        /// <returns>The value of the LocalizationProvider.TitleID property for the
        /// given dependency object.</returns>
        public static string GetTitleID(DependencyObject obj)
        {
            return (string)obj.GetValue(TitleIDProperty);
        }

        /// <summary>
        /// Sets the value of the LocalizationProvider.TitleID property for the given object.
        /// </summary>
        /// <param name="obj">The dependency object whose LocalizationProvider.TitleID
        /// property is being set.</param>
        /// <param name="value">The value of the LocalizationProvider.TitleID property
        /// for the given dependency object.</param>
        public static void SetTitleID(DependencyObject obj, string value)
        {
            obj.SetValue(TitleIDProperty, value);
        }


        /// <summary>
        /// PropertyChangedCallback for LocalizationProvider.TitleID. It is called whenever the
        /// associated property is changed.
        /// </summary>
        /// <param name="obj">The dependency object whose LocalizationProvider.TitleID
        /// property has changed.</param>
        /// <param name="e">The event args associated with the change.</param>
        private static void OnTitleIDChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj == null) throw new ArgumentNullException("obj");

            // Window and Page are distinct types, so at most one of these is non-null.
            Window w = obj as Window;
            Page p = obj as Page;
            if (w == null && p == null)
            {
                throw new InvalidCastException(String.Format("Type '{0}' does not derive from type 'Window' or 'Page'.", obj.GetType().FullName));
            }

            string str = GetString(e);
            if (str != null)
            {
                if (w != null)
                {
                    w.SetValue(Window.TitleProperty, str);
                }

                if (p != null)
                {
                    p.SetValue(Page.TitleProperty, str);
                }

                if (!_titleObjects.Contains(obj))
                {
                    _titleObjects.Add(obj);
                }
            }
        }

        /// <summary>
        /// Gets the value of the LocalizationProvider.TextID property for the given object.
        /// </summary>
        /// <param name="obj">The dependency object whose LocalizationProvider.TextID
        /// property is being queried.</param>
        /// <returns>The value of the LocalizationProvider.TextID property for the
        /// given dependency object.</returns>
        public static string GetTextID(DependencyObject obj)
        {
            return (string)obj.GetValue(TextIDProperty);
        }

        /// <summary>
        /// Sets the value of the LocalizationProvider.TextID property for the given object.
        /// </summary>
        /// <param name="obj">The dependency object whose LocalizationProvider.TextID
        /// property is being set.</param>
        /// <param name="value">The value of the LocalizationProvider.TextID property
        /// for the given dependency object.</param>
        public static void SetTextID(DependencyObject obj, string value)
        {
            obj.SetValue(TextIDProperty, value);
        }


        /// <summary>
        /// PropertyChangedCallback for LocalizationProvider.TextID. It is called whenever the
        /// associated property is changed.
        /// </summary>
        /// <param name="obj">The dependency object whose LocalizationProvider.TextID
        /// property has changed.</param>
        /// <param name="e">The event args associated with the change.</param>
        private static void OnTextIDChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj == null) throw new ArgumentNullException("obj");

            // TextBlock and Run are both accepted; Run is set through its CLR property.
            TextBlock t = obj as TextBlock;
            Run r = obj as Run;
            if (t == null && r == null)
            {
                throw new InvalidCastException(String.Format("Type '{0}' does not derive from type 'TextBlock' or 'Run'.", obj.GetType().FullName));
            }

            string str = GetString(e);
            if (str != null)
            {
                if (t != null)
                {
                    t.SetValue(TextBlock.TextProperty, str);
                }

                if (r != null)
                {
                    r.Text = str;
                }

                if (!_textObjects.Contains(obj))
                {
                    _textObjects.Add(obj);
                }
            }
        }
    }
}
