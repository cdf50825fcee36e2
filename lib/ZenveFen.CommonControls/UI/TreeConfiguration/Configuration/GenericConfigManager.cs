using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using ZenveFen.CommonControls.UI.GetValueViews;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Repository.Repositories.Implementations;

namespace ZenveFen.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// Manages the configurations of a kind through their repository, for a configuration tree window.
    /// The window's combo box lists the configurations of the repository's folder; Save, Save As,
    /// Rename and Delete write the "&lt;name&gt;.xml" files there, and the configuration chosen is
    /// shown through the view model that the factory makes of it.
    /// </summary>
    public class GenericConfigManager<T, TVm> : ConfigManagerBase, IConfigManagerVM<TVm>
        where T : class, IXmlConfiguration, new()
        where TVm : TreeWindowVM
    {
        private readonly GenericRepository<T> _repository;
        private readonly Func<T, TVm> _vmFactory;
        private bool _refresh = true;

        /// <param name="activateConfiguration">The configuration chosen at start; empty chooses the
        /// repository's default one.</param>
        public GenericConfigManager(GenericRepository<T> repository, Func<T, TVm> vmFactory, TreeConfigMainWindow form, Document doc, string activateConfiguration = "")
            : base(doc, form)
        {
            _repository = repository;
            _vmFactory = vmFactory;
            PathToConfigs = repository.GetPath();
            _defaultConfigName = string.IsNullOrWhiteSpace(activateConfiguration)
                ? repository.GetDefaultConfigItem()?.ConfigurationName
                : activateConfiguration;

            cbConfigs = _form.cbConfigsA;
            _form.btSaveAsA.Click += btSaveAsA_Click;
            _form.btDeleteA.Click += btDelete_Click;
            _form.btRenameA.Click += btRename_Click;
            _form.btSaveA.Click += btSave_Click;
            cbConfigs.SelectionChanged += ComboBox_SelectionChanged;

            Reload(false);
            RefreshControls();
        }

        /// <summary>The configuration chosen in the combo box; a new one when none is.</summary>
        public T GetCurentConfig()
        {
            return cbConfigs.SelectedItem as T ?? new T();
        }

        public TVm GetCurentConfigVM()
        {
            return _vmFactory(GetCurentConfig());
        }

        /// <summary>Saves the configuration chosen and makes it the folder's default.</summary>
        public void SaveAndSetDefaultConfig()
        {
            try
            {
                btSave_Click(null, null);
                var defaultInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(PathToConfigs);
                defaultInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                defaultInfo.Persist();
            }
            catch
            {
            }
        }

        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            var config = cbConfigs.SelectedItem as T;
            if (config != null) Persist(config);
        }

        /// <summary>
        /// Saves a copy of the chosen configuration under the name asked for, with an id of its own;
        /// the copy is chosen then.
        /// </summary>
        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            var config = cbConfigs.SelectedItem as T;
            var name = AskName(config, _form.btSaveAsA.Content?.ToString());
            if (config == null || name == null)
            {
                return;
            }

            Persist(config, name);
            var copy = _repository.GetConfigurationFromDisk(name);
            if (copy != null)
            {
                copy.ConfigurationName = name;
                copy.GUID = Guid.NewGuid().ToString();
                if (copy is IConfiguration configuration)
                {
                    configuration.IsPedefinedConfig = false;
                }
                Persist(copy);
            }

            _defaultConfigName = name;
            Reload();
        }

        /// <summary>Deletes the chosen configuration's file.</summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            if (cbConfigs.SelectedItem is T config && !IsPredefined(config))
            {
                DeleteFile(config.ConfigurationName);
                Reload();
            }
        }

        /// <summary>Saves the chosen configuration under the name asked for, in place of its old file.</summary>
        public void btRename_Click(object sender, RoutedEventArgs e)
        {
            var config = cbConfigs.SelectedItem as T;
            var name = AskName(config, _form.btRenameA.Content?.ToString());
            if (config == null || name == null)
            {
                return;
            }

            DeleteFile(config.ConfigurationName);
            config.ConfigurationName = name;
            Persist(config);
            _defaultConfigName = name;
            Reload();
        }

        /// <summary>
        /// Reads the folder again and chooses the configuration of the default name, else the first.
        /// refreshForm false keeps the window from being bound again while the list is replaced.
        /// </summary>
        public void Reload(bool refreshForm = true)
        {
            _repository.ReLoad();
            List<T> configs = _repository.Configurations.Where(x => x.Item != null).Select(x => x.Item).ToList();
            if (configs.Count == 0)
            {
                // An empty folder still offers one configuration, which Save writes.
                configs.Add(new T { ConfigurationName = "Default Configuration" });
            }
            _refresh = refreshForm;
            cbConfigs.ItemsSource = configs;
            cbConfigs.DisplayMemberPath = nameof(IXmlConfiguration.ConfigurationName);
            cbConfigs.SelectedItem = configs.FirstOrDefault(x => x.ConfigurationName == _defaultConfigName) ?? configs.FirstOrDefault();
            _refresh = true;
            if (refreshForm)
            {
                RefreshControls();
            }
        }

        /// <summary>Binds the window to the chosen configuration; a predefined one can't be deleted.</summary>
        protected virtual void RefreshControls()
        {
            _form.BindCurrentConfig(GetCurentConfigVM());
            _form.btDeleteA.IsEnabled = !(cbConfigs.SelectedItem is T config) || !IsPredefined(config);
        }

        /// <summary>
        /// Saves the configuration (under the name given, else its own) through its own Persist where
        /// it has one, else as "&lt;name&gt;.xml" of the folder.
        /// </summary>
        private void Persist(T config, string name = "")
        {
            if (config is IXmlConfigurationWithPersistance<T> persistable)
            {
                persistable.Persist(name);
                return;
            }
            System.IO.Directory.CreateDirectory(PathToConfigs);
            using (var writer = new System.IO.StreamWriter(System.IO.Path.Combine(PathToConfigs, (string.IsNullOrWhiteSpace(name) ? config.ConfigurationName : name) + ".xml"), false))
            {
                new System.Xml.Serialization.XmlSerializer(typeof(T)).Serialize(writer, config);
            }
        }

        private static bool IsPredefined(T config)
        {
            return config is IConfiguration configuration && configuration.IsPedefinedConfig;
        }

        private string AskName(T config, string title)
        {
            if (config == null)
            {
                return null;
            }

            var getValue = new GetValue(false)
            {
                Title = title ?? string.Empty,
                Owner = _form,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            getValue.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
            getValue.tbValue.Text = config.ConfigurationName;
            var result = getValue.ShowDialog();
            var name = getValue.tbValue.Text?.Trim();
            return result == true && !string.IsNullOrEmpty(name) && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0 ? name : null;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_refresh)
            {
                RefreshControls();
            }
        }
    }
}
