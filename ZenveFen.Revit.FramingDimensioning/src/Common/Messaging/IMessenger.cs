/*
 * User messaging contract: show a message or an error, or ask a question that is answered with a
 * boolean.
 */
namespace ZenveFen.Revit.FramingDimensioning.Common.Messaging
{
  public interface IMessenger
  {
    void ShowMessage(string text, string caption);
    void ShowError(string text, string caption);

    bool AskQuestion(string text, string caption);
  }
}
