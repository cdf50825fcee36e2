/*
 * Rule parameter that also carries a command and its caption; only the caption raises
 * PropertyChanged.
 */
using System.Windows.Input;
using System.Xml.Serialization;
namespace ZenveFen.Revit.FramingExtensions4D.Forms.RP {
  public class RuleParameterExtendedWithCommand : RuleParameterExtended {
    ICommand _command;
    string _commandCaption;

    /// <summary>
    /// XmlIgnore keeps the command out of serialized XML, so after deserialization it is null until
    /// it is assigned again.
    /// </summary>
    [XmlIgnore]
    public ICommand Command {
      get { return _command; }
      set { _command = value; }
    }

    public string CommandCaption {
      get { return _commandCaption; }
      set {
        _commandCaption = value;
        OnPropertyChanged("CommandCaption");
      }
    }
  }
}
