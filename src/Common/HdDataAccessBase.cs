using Docmo_Common.DataAccess.DbAccess;

namespace RalleVik
{
    /// <summary>
    /// Base of the data access classes: holds the accessor every call goes through.
    /// </summary>
    public abstract class HdDataAccessBase
    {
        protected IDocmoDbAccessor dbAccessor;

        protected HdDataAccessBase(IDocmoDbAccessor dbAccessor)
        {
            this.dbAccessor = dbAccessor;
        }
    }
}
