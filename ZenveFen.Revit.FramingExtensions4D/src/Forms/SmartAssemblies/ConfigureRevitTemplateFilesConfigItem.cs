/*
 * Holds one template file path and lets the user pick a replacement through a bindable Browse
 * command. The command runs BrowseForFile, which asks xxUtils.BrowseForFile for a path, starting
 * from the current one. The new path is stored only if the optional validator set through
 * SetPathValidator accepts it. Setting FullPath raises PropertyChanged so bound views refresh.
 * Title and Browse are excluded from XML serialization, so FullPath and IsSelected are what get
 * saved.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Xml.Serialization;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
   public class ConfigureRevitTemplateFilesConfigItem : INotifyPropertyChanged
   {
      string _fullPath = "";
      public string FullPath
      {
         get => _fullPath;
         set
         {
            _fullPath = value;
            // Raised on every assignment, even when the new value equals the old one.
            OnPropertyChanged( nameof( FullPath ) );
         }
      }

      public bool IsSelected { get; set; }

      [XmlIgnore]
      public string Title { get; set; }

      ICommand _browse;

      Func<string, bool> _validator;

      [XmlIgnore]
      public ICommand Browse
      {
         get
         {
            // The command is built once on first read and then cached; its can-execute delegate
            // always returns true, so the command is never disabled.
            return _browse ?? ( _browse = new RelayCommandWithRS(param =>
                                                          {
                                                             BrowseForFile();
                                                          }
                                                       ,
                                                       param => true ) );
         }
         set => _browse = value;
      }

      void BrowseForFile()
      {
         try
         {
            #region select new file

            var newFile = xxUtils.BrowseForFile( FullPath );

            // A null result leaves FullPath unchanged.
            if( newFile == null )
            {
               return;
            }

            // Without a validator any chosen path is accepted; with one, a rejected path is
            // dropped without notice and the old value stays.
            if( _validator != null )
            {
               if( _validator( newFile ) )
               {
                  FullPath = newFile;
               }
            }
            else
            {
               FullPath = newFile;
            }

            #endregion
         }
         catch
         {
         }
      }

      #region INotifyPropertyChanged Members
      /// <summary>
      /// Occurs when a property value changes.
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Raises the <see cref="E:PropertyChanged"/> event
      /// </summary>
      /// <param name="name">The name of the property that changed.</param>
      protected void OnPropertyChanged( string name )
      {
         PropertyChangedEventHandler handler = PropertyChanged;

         if( handler != null )
         {
            handler( this, new PropertyChangedEventArgs( name ) );
         }
      }

      #endregion

      /// <summary>
      /// The validator is read at each browse, so it applies from the next browse onward; passing
      /// null turns validation off.
      /// </summary>
      public void SetPathValidator( Func<string, bool> validator )
      {
         _validator = validator;
      }
   }
}
