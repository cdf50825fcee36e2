/*
 * Turns parsed host frames into Wup CNC jobs and writes each job as a text file.
 * FormatDataForPersistance builds one Wup per parsed host. It can then merge them into one joined
 * job, split jobs by a component parameter value and apply a frame translation, leaving
 * file-name/Wup pairs in JobsForPersistance. PersistData must be called afterwards: it writes a
 * header and then every frame's layers, main layer first, through WriteLayerInfoToFile,
 * WriteComponent and WriteModuleComponent. While writing, component names can be rewritten from
 * the export configuration's naming settings, which may also set marking labels.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
	//Object per host
	public class WupFormat : ICncFormat
	{
		#region Fields

		/// <summary>
		/// Created in the constructor from DocH; each parsed host gets its Wup from this provider's
		/// Provide call.
		/// </summary>
		private IProvider<Wup> _wupAnalyzerProvider;
		#endregion

		#region Properties

		public DocumentContainer DocH { get; set; }

		/// <summary>
		/// Per configuration, supplies the file name generator used while formatting and the folder
		/// creator used while persisting.
		/// </summary>
		private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider { get; set; }

		#endregion

		/// <summary>
		/// Output of FormatDataForPersistance and input of PersistData: each pair is a file name
		/// and the Wup to write under it. Each later stage replaces the list rather than editing
		/// its items.
		/// </summary>
		private List<Tuple<string, Wup>> JobsForPersistance { get; set; } = new List<Tuple<string, Wup>>();
		#region Constructors
		/// <summary>
		/// The Wup provider is built from the same document container that is stored in DocH.
		/// </summary>
		public WupFormat(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
		{
			DocH = docH;
			_wupAnalyzerProvider = new WupProvider(DocH);
			_fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Returns false if any step throws, otherwise true only when at least one job is left. A
		/// null or empty list skips the build and merge stages, but the split and translation
		/// stages still run on whatever JobsForPersistance holds.
		/// </summary>
		public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
		{
			try
			{
				if (!CollectionUtils.IsNullOrEmptyIList(parsedFrames))
				{
                    foreach (var parsedFrame in parsedFrames)
                    {
					//Create file
						Wup wup = _wupAnalyzerProvider.Provide();
						// Copies geometry, configuration and the parsed host onto the Wup;
						// FrameLayers starts empty here and CreateComponents below fills the Wup
						// from parsedFrame.
						wup.BP = parsedFrame.BP;
						wup.DocH = DocH;
						wup.FrameAnalyzerConfig = parsedFrame.Frame.FrameAnalyzerConfig;
						wup.ParsedHost = parsedFrame;
						wup.FrameLayers = new List<HostLayer>();
						// ExportedFrom, ProjectName, WallPanelName and ElementDesignation come
						// from the provider as format templates and are filled in place with the
						// application version, project file name, host sort mark and host
						// designation.
						wup.ExportedFrom = string.Format(wup.ExportedFrom, DocH.UiApp.Application.VersionName);
						wup.ProjectName = string.Format(wup.ProjectName, DocH.CurrentProjectFileNameWithoutExtension);
						wup.HostName = ZenveFen.ElementExtentions.StorageClasses.CNC.CNCElementCollection.GetFM_SortMark(parsedFrame.Frame.HostElement);
						wup.WallPanelName = string.Format(wup.WallPanelName, ZenveFen.ElementExtentions.StorageClasses.CNC.CNCElementCollection.GetFM_SortMark(parsedFrame.Frame.HostElement));
						wup.ElementDesignation = string.Format(wup.ElementDesignation, Wup.DefineElementDesignation(parsedFrame.Frame.HostElement));
						wup.PanelNameCombined = ZenveFen.ElementExtentions.StorageClasses.CNC.CNCElementCollection.Get_FMSortMark(parsedFrame.Frame.HostElement);
						// Bounding length, height and thickness are kept in API units; PersistData
						// converts them to millimetres when writing the dimensions line.
						wup.lx = parsedFrame.BoundingL;
						wup.ly = parsedFrame.BoundingH;
						wup.lz = parsedFrame.BoundingThickness;
						// The corner points of the planes that meet the back plane are stored on
						// both the Wup and the parsed host.
						wup.CornerPoints = parsedFrame.BP.GetCornerPointsOfPlanesIntersectingPlane(parsedFrame.BP.Back);
						parsedFrame.CornerPoints = parsedFrame.BP.GetCornerPointsOfPlanesIntersectingPlane(parsedFrame.BP.Back);

						wup.CreateComponents(parsedFrame);

						// The file name comes from the generator of this frame's own
						// configuration, given a one-item list holding just this host.
						string jobFileName = _fileNameAndFolderCachedProvider.Provide(parsedFrame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(new List<IParsedHost> { parsedFrame });
						// A single job holds only itself as its frame, so PersistData's per-frame
						// loop writes the same content for a job whether or not it was merged.
						wup.Frames = new List<Wup> { wup };
						JobsForPersistance.Add(Tuple.Create(jobFileName, wup));
					}

					// The merge runs when any host's configuration asks for joining and more than
					// one job exists. All jobs are then merged, including those whose
					// configuration does not ask for it.
					if (parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile) && JobsForPersistance.Count > 1)
					{
						// Every job's Wup is taken in order and the job list is emptied, so after
						// this block exactly one joined job remains.
						List<Wup> wupsForMerge = JobsForPersistance.Select(x => x.Item2).ToList();

						JobsForPersistance.Clear();

						//Create new joined frame - main
						Wup wupMain = wupsForMerge.Find(x => x.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile);
						// The first Wup whose configuration asks for joining sets the file name,
						// generated over all parsed hosts, and the clear spacing passed to
						// JoinMainFrame.
						string jobFileName = _fileNameAndFolderCachedProvider.Provide(wupMain.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(parsedFrames);
						double offsetBetweenFrames = wupMain.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.ClearSpacing;
						Wup.JoinMainFrame(DocH.Doc, wupsForMerge, offsetBetweenFrames);

						// Sort marks of all merged hosts are joined with underscores, e.g. hosts
						// W1, W2 and W3 give "W1_W2_W3".
						StringBuilder panelNameCombinedSb = new StringBuilder();
						for (int i = 0; i < wupsForMerge.Count; i++)
						{
							panelNameCombinedSb.Append(ZenveFen.ElementExtentions.StorageClasses.CNC.CNCElementCollection.GetFM_SortMark(wupsForMerge[i].ParsedHost.Frame.HostElement));
							if (i != wupsForMerge.Count - 1)
							{
								panelNameCombinedSb.Append("_");
							}
						}

						// The joined job is carried by the first Wup in the list, which need not
						// be wupMain. Its Frames holds every merged Wup, itself included.
						wupsForMerge[0].PanelNameCombined = panelNameCombinedSb.ToString();
						wupsForMerge[0].Frames = wupsForMerge;
						JobsForPersistance.Add(Tuple.Create(jobFileName, wupsForMerge[0]));
					}
				}

				#region Separate files
				//Separated files
				if (JobsForPersistance.Any(x => x.Item2.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter != null && x.Item2.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter.mlCode != "labelNone"))
				{
					// The first job whose configuration has a usable separate-files parameter
					// supplies that parameter for all jobs; "labelNone" counts as no parameter.
					ParameterInfoBase param = JobsForPersistance.Find(x => x.Item2.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter != null && x.Item2.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter.mlCode != "labelNone").Item2.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter;

					List<Tuple<string, Wup>> resultWups = new List<Tuple<string, Wup>>();

					// Holds every base-plus-key name produced so far, across all jobs, so that
					// repeated names can be counted.
					List<string> jobFileNamesUsed = new List<string>();
					foreach (var jobData in JobsForPersistance)
					{
						// One output job is produced per distinct parameter value found among the
						// job's components. A key whose filter leaves no layers yields no file.
						List<string> keys = CollectKeys(jobData.Item2, param);
						foreach (var key in keys)
						{
							List<HostLayer> resultWupFrameLayers = CollectLayersByGroupKey(jobData.Item2, key, param);
							if (!CollectionUtils.IsNullOrEmptyIList(resultWupFrameLayers))
							{
								// The copy keeps only the layers and components matching the key.
								// Each frame of a joined job is filtered the same way below, so a
								// frame may end up with no layers.
								Wup wup = jobData.Item2.DublicateMainInfo();
								wup.FrameLayers = resultWupFrameLayers;

								//Frames
								wup.Frames = new List<Wup>();
								foreach (var wupFrame in jobData.Item2.Frames)
								{
									Wup wupFrameResult = wupFrame.DublicateMainInfo();
									wupFrameResult.FrameLayers = CollectLayersByGroupKey(wupFrame, key, param);

									wup.Frames.Add(wupFrameResult);
								}
								// The new name is the old name without its extension, plus "_" and
								// the key unless the key is blank, plus the old extension.
								string ext = Path.GetExtension(jobData.Item1);
								//Filename changed
								string jobFileName = Path.GetFileNameWithoutExtension(jobData.Item1);
								if (!string.IsNullOrWhiteSpace(key))
								{
									jobFileName += $"_{key}";
								}

								jobFileNamesUsed.Add(jobFileName);
								// Duplicates are counted on the name before the counter is added.
								// If "Wall_A" is produced three times, the results are "Wall_A",
								// "Wall_A(2)" and "Wall_A(3)", each followed by the extension.
								int count = jobFileNamesUsed.FindAll(x => x == jobFileName).Count;
								if (count > 1)
								{
									jobFileName = $"{jobFileName}({count})";
								}

								jobFileName += ext;

								resultWups.Add(Tuple.Create(jobFileName, wup));
							}
						}
					}
					// Split jobs replace the originals; a job whose components yield no keys
					// produces no file at all.
					JobsForPersistance = resultWups;
				}
				#endregion

				#region STUD FRAME
				if (JobsForPersistance.Any(x => x.Item2.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.FrameTranslation != FrameTranslationType.AlwaysFromBottomLeft))
				{
					// The first job whose translation differs from AlwaysFromBottomLeft decides
					// the translation type, and TransformFrame applies it to every job, keeping
					// the file names.
					FrameTranslationType frameTranslationType = JobsForPersistance.Find(x => x.Item2.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.FrameTranslation != FrameTranslationType.AlwaysFromBottomLeft).Item2.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.FrameTranslation;

					List<Tuple<string, Wup>> resultWups = new List<Tuple<string, Wup>>();
					foreach (var jobData in JobsForPersistance)
					{
						Wup WupTransformed = Wup.TransformFrame(jobData.Item2, frameTranslationType);
						resultWups.Add(Tuple.Create(jobData.Item1, WupTransformed));
					}
					JobsForPersistance = resultWups;
				}
				#endregion
			}
			catch
			{
				// Any exception in the stages above ends formatting with false; jobs added before
				// the failure stay in JobsForPersistance.
				return false;
			}

			return JobsForPersistance.Any();
		}

		/// <summary>
		/// Keeps each layer that has at least one component whose parameter value string equals the
		/// key. A layer copy from DublicateMainInfo receives only those components. Layers with
		/// null Components are skipped. An exception stops the scan and returns the layers gathered
		/// so far.
		/// </summary>
		private List<HostLayer> CollectLayersByGroupKey(Wup wup, string key, ParameterInfoBase separateFilesParameter)
		{
			List<HostLayer> result = new List<HostLayer>();
			try
			{
				foreach (var layer in wup.FrameLayers)
				{
					if (layer.Components?.Any(component => ParameterInfoBase.GetParameter(component.ComponentElement, separateFilesParameter).GetParameterValueString() == key) == true)
					{
						HostLayer resultLayer = layer.DublicateMainInfo();
						resultLayer.Components = layer.Components.FindAll(component => ParameterInfoBase.GetParameter(component.ComponentElement, separateFilesParameter).GetParameterValueString() == key);
						result.Add(resultLayer);
					}
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Distinct parameter value strings of all components, in order of first appearance.
		/// Components without an element are skipped, and an exception returns the keys found so
		/// far.
		/// </summary>
		private List<string> CollectKeys(Wup wup, ParameterInfoBase separateFilesParameter)
		{
			List<string> result = new List<string>();
			try
			{
				foreach (var layer in wup.FrameLayers)
				{
					foreach (Component component in layer.Components)
					{
						if (component.ComponentElement != null)
						{
							string key = ParameterInfoBase.GetParameter(component.ComponentElement, separateFilesParameter).GetParameterValueString();
							if (!result.Any(k => k == key))
							{
								result.Add(key);
							}
						}
					}
				}

			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Writes every job from JobsForPersistance, so FormatDataForPersistance must run first.
		/// The result is true when at least one written file is found afterwards. An exception
		/// while writing returns false at once and skips the remaining jobs.
		/// </summary>
		public bool PersistData()
		{
			bool result = false;

			Logger.Init(false);
			foreach (Tuple<string, Wup> wupData in JobsForPersistance)
			{
				// The folder comes from the job's configuration. A blank folder skips the job
				// silently. A folder that does not exist shows a warning and moves on to the next
				// job.
				string exportDir = _fileNameAndFolderCachedProvider.Provide(wupData.Item2.FrameAnalyzerConfig).FolderCreator.Create();
				if (!string.IsNullOrWhiteSpace(exportDir) && Directory.Exists(exportDir))
				{
					string filePath = Path.Combine(exportDir, wupData.Item1);

					try
					{
						//in write mode
						if (filePath.CheckFilePathLength())
						{
							// The file is opened with append set to false, so an existing file
							// with this name is overwritten.
							using (StreamWriter streamWriter = new StreamWriter(filePath, false))
							{
								streamWriter.WriteLine(wupData.Item2.Version);
								// The order number template is filled with "UK".
								streamWriter.WriteLine(string.Format(wupData.Item2.OrderNumber, "UK"));
								// The element designation line is written only for hosts that are
								// neither a view nor a family instance.
								if (!(wupData.Item2.ParsedHost.Frame.HostElement is View) && !(wupData.Item2.ParsedHost.Frame.HostElement is FamilyInstance))
								{
									streamWriter.WriteLine(wupData.Item2.ElementDesignation);
								}
								// The element name line is filled with the file's own name without
								// its extension, which includes any key and counter added during
								// the split stage.
								streamWriter.WriteLine(string.Format(wupData.Item2.ElementName, Path.GetFileNameWithoutExtension(filePath)));
								streamWriter.WriteLine(wupData.Item2.ElementViewInternal);
								//lx,ly,lz, cnt
								double lx = ZenveFen.Revit.UnitUtilities.MyUnit.ConvertFromApiWithRounding(wupData.Item2.lx, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, true, true);
								double ly = ZenveFen.Revit.UnitUtilities.MyUnit.ConvertFromApiWithRounding(wupData.Item2.ly, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, true, true);
								double lz = ZenveFen.Revit.UnitUtilities.MyUnit.ConvertFromApiWithRounding(wupData.Item2.lz, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, true, true);
								streamWriter.WriteLine(string.Format(wupData.Item2.ElementDimensions, lx, ly, lz, 1));
								streamWriter.WriteLine($"TXT ---------------------------------------------------------------;");
								streamWriter.WriteLine($"TXT File Created by: \"Contoso Design\" CNC Exporter;");
								streamWriter.WriteLine($"TXT Software: {CurrentPackage.Component.DisplayName} {CurrentPackage.Component.DisplayVersion};");
								streamWriter.WriteLine(wupData.Item2.ExportDate);
								streamWriter.WriteLine($"TXT ---------------------------------------------------------------;");
								streamWriter.WriteLine($"TXT Project Name: {wupData.Item2.FrameAnalyzerConfig.ExportConfig.ProjectNameValue};");
								streamWriter.WriteLine($"TXT Object Number: {wupData.Item2.FrameAnalyzerConfig.ExportConfig.ObjectNumberValue};");
								streamWriter.WriteLine(wupData.Item2.ProjectName);
								if (wupData.Item2.ParsedHost.Frame.HostElement is View)
								{
									streamWriter.WriteLine($"TXT Panel Type: {wupData.Item2.ParsedHost.Frame.HostElement.Name};");
								}
								else
								{
									// For hosts that are not views, the panel type is the category
									// name minus its last character, e.g. "Walls" becomes "Wall".
									streamWriter.WriteLine($"TXT Panel Type: {wupData.Item2.ParsedHost.Frame.HostElement.Category.Name.Substring(0, wupData.Item2.ParsedHost.Frame.HostElement.Category.Name.Length - 1)};");
								}
								streamWriter.WriteLine($"TXT Panel Name: {wupData.Item2.PanelNameCombined};");
								// The first frame is covered by the header's panel name line, so
								// only later frames, as in a joined job, get their own wall panel
								// name line.
								for (int i = 0; i < wupData.Item2.Frames.Count; i++)
								{
									if (i != 0 && !string.IsNullOrWhiteSpace(wupData.Item2.Frames[i].WallPanelName))
									{
										streamWriter.WriteLine(wupData.Item2.Frames[i].WallPanelName);
									}

									// Find returns the first main layer or null. Without a main
									// layer, only the loop below writes layers.
									HostLayer mainLayer = wupData.Item2.Frames[i].FrameLayers.Find(x => x.IsMain);
									if (mainLayer != null)
									{
										WriteLayerInfoToFile(wupData.Item2.Frames[i].BP, streamWriter, mainLayer, wupData.Item2.FrameAnalyzerConfig);
									}

									foreach (var wL in wupData.Item2.Frames[i].FrameLayers)
									{
										// The main layer was already written just above, so it is
										// skipped here for every frame.
										if (wL != mainLayer)
										{
											WriteLayerInfoToFile(wupData.Item2.Frames[i].BP, streamWriter, wL, wupData.Item2.FrameAnalyzerConfig);
										}
									}
								}
							}
						}
					}
					catch (Exception)
					{
						return false;
					}

					// A write that fails gives false above, so a file left over from an earlier
					// export or written in part is not counted; otherwise success is judged by the
					// file's presence.
					if (InputOutputUtilities.FileExists(filePath))
					{
						result = true;
						Logger.WriteLine($"{filePath}");
					}
				}
				else if (!string.IsNullOrWhiteSpace(exportDir) && !Directory.Exists(exportDir))
				{
					// The progress display is hidden first so the warning box is not hidden behind
					// it.
					ProgressUtilities.Hide(false);
					System.Windows.Forms.MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageCustomFolderNotFoundRunConfig"), exportDir), Ac.Mui.Localization.GetString("commandExportToCnc"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				}
			}
			return result;
		}
		#endregion
		#region Private methods

		/// <summary>
		/// Writes one layer: an optional TXT comment line, then its components, then the layer's
		/// own operations. A null layer writes nothing.
		/// </summary>
		private void WriteLayerInfoToFile(ZenveFen.GeometryAnalyzer.ValueObjects.BoundingPlanes bp, StreamWriter wr, HostLayer wL, FrameAnalyzerConfiguration frameAnalyzerConfig)
		{
			if (wL != null)
			{
				//layer comment
				string layerComment = wL.GetLayerComment();
				if (!string.IsNullOrWhiteSpace(layerComment))
				{
					wr.WriteLine($"TXT {layerComment};");
				}

				// Nailer, siding and secondary frame layers with no beam-backed component are
				// dropped entirely, including their comment line already written above and their
				// operations.
				if (wL.LayerTypeByConfig == LayerDesignationType.HorizontalNailer || wL.LayerTypeByConfig == LayerDesignationType.HorizontalSiding || wL.LayerTypeByConfig == LayerDesignationType.VerticalNailer || wL.LayerTypeByConfig == LayerDesignationType.VerticalSiding || wL.LayerTypeByConfig == LayerDesignationType.SecondaryFrame)
				{
					if (CollectionUtils.IsNullOrEmptyIList(wL.Components) || !wL.Components.Any(x => x.ParsedBeamI != null))
					{
						return;
					}
				}

				if (!CollectionUtils.IsNullOrEmptyIList(wL.Components))
				{
					// Components are copied to a new list, so the reordering below does not change
					// the layer's own list.
					List<Component> components = wL.Components.Select(x => x).ToList();

					//Соорт bottom stud, top stud o start
					if (wL.IsMain)
					{
						// Main layers are written with bottom studs first, then top studs, each
						// sorted by bottom-left X and then Y, and then all other components in
						// their original order.
						List<Component> bottomComponents = components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.BottomStud);
						List<Component> topComponents = components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.TopStud);

						components.RemoveAll(x => x.TypeOfComponentByFrame == ComponentType.BottomStud || x.TypeOfComponentByFrame == ComponentType.TopStud);

						if (!CollectionUtils.IsNullOrEmptyIList(bottomComponents))
						{
							bottomComponents = bottomComponents.OrderBy(x => x.CornerPoints.BottomLeft.X).ThenBy(x => x.CornerPoints.BottomLeft.Y).ToList();
							components.InsertRange(0, bottomComponents);
						}

						if (!CollectionUtils.IsNullOrEmptyIList(topComponents))
						{
							topComponents = topComponents.OrderBy(x => x.CornerPoints.BottomLeft.X).ThenBy(x => x.CornerPoints.BottomLeft.Y).ToList();
							// Top studs go right after the bottom studs, or at the start when
							// there are no bottom studs.
							if (!CollectionUtils.IsNullOrEmptyIList(bottomComponents))
								components.InsertRange(bottomComponents.Count, topComponents);
							else
								components.InsertRange(0, topComponents);
						}
					}

					foreach (Component c in components)
					{
						WriteComponent(wr, wL, c, frameAnalyzerConfig);
                    }
				}
				// Статичні операції
				if (!CollectionUtils.IsNullOrEmptyIList(wL.Operations))
				{
					foreach (ComponentOperation item in wL.Operations)
					{
						if (!string.IsNullOrWhiteSpace(item.ToString()))
						{
							wr.WriteLine(item.ToString());
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes one component and its operations. Components with Export off write only their
		/// marking label operation, and only on main frame layers.
		/// </summary>
		private void WriteComponent(StreamWriter wr, HostLayer wL, Component c, FrameAnalyzerConfiguration frameAnalyzerConfig)
		{
			if (c.Export)
			{
				//if module frame
				if (c.TypeOfComponent == ComponentType.Module && !CollectionUtils.IsNullOrEmptyIList(c.ConnectedCommponents))
				{
					// A module with connected components is written as a block; none of the steps
					// below run for the module itself.
					WriteModuleComponent(wr, wL, c, frameAnalyzerConfig);
					return;
				}

				//correct Name if needed
				CorrectNameIfNeeded(c, frameAnalyzerConfig);
				//else
				string compRowInfo = c.ToString(frameAnalyzerConfig);
				wr.WriteLine(compRowInfo);

				//write component operations
				//BTN
				if (c.TypeOfComponent == ComponentType.BTn)
				{
					// BTn operations are written right after the row and then cleared, so the
					// general operations loop below does not write them a second time.
					foreach (var item in c.Operations)
					{
						if (!string.IsNullOrWhiteSpace(item.ToString()))
						{
							wr.WriteLine(item.ToString());
						}
					}
					c.Operations.Clear();// No needed to save operations.
				}
				//if ShootOn
				if (!string.IsNullOrWhiteSpace(c.MarkingLabel) && wL.LayerTypeByConfig == LayerDesignationType.MainFrame)
				{
					// The marking label becomes a KN operation placed by MarkingLabelOffset and
					// the annotation reference side; this happens only on layers configured as
					// main frame.
					ComponentOperation op = new ComponentOperation { lx = c.MarkingLabelOffset, ReferenceSide = c.AnnotationReferenceSide, OperationType = ComponentOperationType.KN, Txt = c.MarkingLabel };
					wr.WriteLine(op.ToString());
				}
				//other
				if (!CollectionUtils.IsNullOrEmptyIList(c.Operations))
				{
					foreach (var item in c.Operations)
					{
						if (!string.IsNullOrWhiteSpace(item.ToString()))
						{
							wr.WriteLine(item.ToString());
						}
					}
				}
			}
			else
			{
                //if ShootOn
                if (!string.IsNullOrWhiteSpace(c.MarkingLabel) && wL.LayerTypeByConfig == LayerDesignationType.MainFrame)
				{
					ComponentOperation op = new ComponentOperation { lx = c.MarkingLabelOffset, ReferenceSide = c.AnnotationReferenceSide, OperationType = ComponentOperationType.KN, Txt = c.MarkingLabel };
					wr.WriteLine(op.ToString());
				}
			}
		}
		/// <summary>
		/// Writes the module's own row, with no configuration passed, then each connected component
		/// through WriteComponent, which recurses into nested modules, and closes the block with
		/// "ENDMODUL;".
		/// </summary>
		private void WriteModuleComponent(StreamWriter wr, HostLayer wL, Component moduleComponent, FrameAnalyzerConfiguration frameAnalyzerConfig)
		{
			wr.WriteLine(moduleComponent.ToString(null));
			foreach (var item in moduleComponent.ConnectedCommponents)
			{
				WriteComponent(wr, wL, item, frameAnalyzerConfig);
			}
			wr.WriteLine("ENDMODUL;");
		}

		/// <summary>
		/// Renames a component from the naming settings item that matches its parent layer type.
		/// Layer types not listed keep their name. Any exception, such as when no item matches,
		/// leaves the name unchanged. This switch reads ParentLayer.LayerType, whereas the writers
		/// above read LayerTypeByConfig.
		/// </summary>
		private void CorrectNameIfNeeded(Component c, FrameAnalyzerConfiguration frameAnalyzerConfig)
		{
            try
            {
                ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.ElementIdNameConfigItem configItem = null;
                switch (c.ParentLayer.LayerType)
                {
                    case LayerDesignationType.MainFrame:
                        configItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.HostNamingLayerType.MainFrame);
                        // For main and secondary frames, the CNCMark setting keeps the existing
                        // name. The other layer types are renamed for every name type, CNCMark
                        // included.
                        if (configItem.NameType != ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.ElementIdNameType.CNCMark)
                        {
                            string newName = GetNameByElementIdNameType(configItem.NameType, c, frameAnalyzerConfig);
                            if (!string.IsNullOrWhiteSpace(newName))
                            {
                                c.Name = newName;
                            }
                        }
                        break;
                    case LayerDesignationType.SecondaryFrame:
                        configItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.HostNamingLayerType.LocalFrame);
                        if (configItem.NameType != ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.ElementIdNameType.CNCMark)
                        {
                            string newName = GetNameByElementIdNameType(configItem.NameType, c, frameAnalyzerConfig);
                            if (!string.IsNullOrWhiteSpace(newName))
                            {
                                c.Name = newName;
                            }
                        }
                        break;
                    case LayerDesignationType.VerticalNailer:
                        configItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.HostNamingLayerType.VerticalNailer);
                        string newNameS = GetNameByElementIdNameType(configItem.NameType, c, frameAnalyzerConfig);
                        if (!string.IsNullOrWhiteSpace(newNameS))
                        {
                            c.Name = newNameS;
                        }
                        break;
                    case LayerDesignationType.HorizontalNailer:
                        configItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.HostNamingLayerType.HorizontalNailer);
                        string newNameS1 = GetNameByElementIdNameType(configItem.NameType, c, frameAnalyzerConfig);
                        if (!string.IsNullOrWhiteSpace(newNameS1))
                        {
                            c.Name = newNameS1;
                        }
                        break;
                    case LayerDesignationType.Sheathing:
                    case LayerDesignationType.Panel:
                        configItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.HostNamingLayerType.Panel);
                        string newNameS2 = GetNameByElementIdNameType(configItem.NameType, c, frameAnalyzerConfig);
                        if (!string.IsNullOrWhiteSpace(newNameS2))
                        {
                            c.Name = newNameS2;
                        }
                        break;
                    case LayerDesignationType.VerticalSiding:
                    case LayerDesignationType.HorizontalSiding:
                        configItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.HostNamingLayerType.Siding);
                        string newNameS3 = GetNameByElementIdNameType(configItem.NameType, c, frameAnalyzerConfig);
                        if (!string.IsNullOrWhiteSpace(newNameS3))
                        {
                            c.Name = newNameS3;
                        }
                        break;
                    case LayerDesignationType.Membrane:
                        configItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.HostNamingLayerType.Membrane);
                        string newNameS4 = GetNameByElementIdNameType(configItem.NameType, c, frameAnalyzerConfig);
                        if (!string.IsNullOrWhiteSpace(newNameS4))
                        {
                            c.Name = newNameS4;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {
            }

		}


		/// <summary>
		/// Builds a name for the chosen name type from the component's element. It returns the
		/// current name for None, when no element can be found, or for types not handled in the
		/// switch. For a beam-backed component it also stores the new text in MarkingLabel.
		/// </summary>
		private string GetNameByElementIdNameType(ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.ElementIdNameType nameType, Component c, FrameAnalyzerConfiguration frameAnalyzerConfig)
		{
			if (nameType != ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.ElementIdNameType.None)
			{
				Element e = null;
				// For MaterialName, the element is the material from the Part's structural
				// material parameter. When there is none, the material of the parent layer's
				// compound layer is used instead.
				if (nameType == ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.ElementIdNameType.MaterialName)
				{
					if (c.Part != null)
					{
						e = CollectorUtils.GetElement(DocH.Doc, c.Part.GetParameterValueAsElementId(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM));
					}
					if (e == null)
					{
						e = CollectorUtils.GetElement(DocH.Doc, c.ParentLayer.CompoundLayerInfo.Layer.MaterialId);
					}
				}
				else
				{
					// For the other types, the parsed beam's element is preferred over the Part.
					if (c.ParsedBeamI != null)
					{
						e = c.ParsedBeamI.ParsedBeam.E;
					}
					else if (c.Part != null)
					{
						e = c.Part;
					}
				}

				if (e != null)
				{
					switch (nameType)
					{
						case ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.ElementIdNameType.CNCMark:
							// The name is the part name and then the suffix and part number, each
							// added only when enabled. For example, "ST", "-" and "12" give
							// "ST-12". With both flags off the result is empty, and the caller
							// then keeps the old name.
							StringBuilder sb = new StringBuilder();
							if (frameAnalyzerConfig.ExportConfig.IncludeCNCPartName)
							{
								sb.Append(ZenveFen.ElementExtentions.StorageClasses.CNC.CNCElementCollection.GetCNCPartNameOrId(e));
							}

							if (frameAnalyzerConfig.ExportConfig.IncludeCNCPartNumber)
							{
								sb.Append(frameAnalyzerConfig.ExportConfig.MarkingSufix);
								sb.Append(ZenveFen.ElementExtentions.StorageClasses.CNC.CNCElementCollection.GetCNCPartNumberOrId(e));
							}
							string retName0 = sb.ToString();
							if (c.ParsedBeamI != null)
							{
								c.MarkingLabel = retName0;
							}
							return retName0;
						case ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.ElementIdNameType.MaterialName:
							if (c.ParsedBeamI != null)
							{
								c.MarkingLabel = e.Name;
							}
							return e.Name;
						case ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.ElementIdNameType.FMSortMark:
							string retName = ZenveFen.ElementExtentions.StorageClasses.CNC.CNCElementCollection.GetFM_SortMark(e);
							if (c.ParsedBeamI != null)
							{
								c.MarkingLabel = retName;
							}
							return retName;
						case ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.ElementIdNameType.Mark:
							string retName1 = ZenveFen.ElementExtentions.StorageClasses.CNC.CNCElementCollection.GetMarkOrId(e);
							if (c.ParsedBeamI != null)
							{
								c.MarkingLabel = retName1;
							}
							return retName1;
						default:
							break;
					}
				}
			}
			// Reached for None, when no element was found, or for a type without a case, leaving
			// the component's name as it was.
			return c.Name;
		}

		#endregion
	}
}
