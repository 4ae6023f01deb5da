using System.Collections.Generic;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Types;
using SelreFen.Application.Core;

namespace ALVENEX.Documenting.Errors
{
    /// <summary>
    /// Gives the error of a reading: the measured input and output at a set value.
    /// </summary>
    public interface IError
    {
        ErrorResult CalculateError(TValue setValue, TValue input, TValue output);
        MultiErrorResults CalculateErrors(TProcessResultPointList resultPointList);
        SwitchErrorResults CalculateContactErrors(List<Dictionary<int, TContactResultPoint>> contactResults);
        SwitchErrorResults CalculateSwitchErrors(List<Dictionary<int, TContactResultPoint>> contactResults, SwitchType switchType);
    }
}
