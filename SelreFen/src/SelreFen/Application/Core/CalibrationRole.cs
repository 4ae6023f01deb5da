using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Who calibrates: the user (a correction kept beside the factory data), the factory (the
    /// adjustment itself), a service engineer, the holder of the expire password, or a read-only view.
    /// </summary>
    public enum CalibrationRole
    {
        User,
        Factory,
        Engineer,
        Expire,
        Info
    }
}
