using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Who asks for a factory restore. The order matters: a step that needs a role compares with
    /// >=, so each role may do what the ones before it may.
    /// </summary>
    public enum Roles
    {
        Operator,
        PowerUser,
        Seller,
        BeijingTraining,
        Super,
        Manufactory
    }
}
