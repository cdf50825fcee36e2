using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DovtailCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Filters{public class IsNotDovtail:IFilter<Element>{public string Guid{get;set;}public string Name{get;set;}
/// <summary>
/// Checks whether the passed <paramref name="item"/> is neither a dovetail mortise, a dovetail tenon nor a rounded tenon.
/// </summary>
public bool Belongs(Element item){try{return !DovtailMortiseByDetailCutParser.IsDovtailMortiseElement(item as FamilyInstance)&&
!DovtailTenonByDovtailDetailCutParser.IsDovtailTenonsElement(item as FamilyInstance)&&
!TenonByDetailCutParser.IsRoundedTenon(item as FamilyInstance);}catch{}return false;}public void Reset(){}}}
