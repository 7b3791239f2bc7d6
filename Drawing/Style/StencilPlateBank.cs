/*
 * Abstract source of named stencil plates that lists their names and comments and returns a plate
 * by name.
 */
using System.Collections.Generic;

namespace BeldeMex.Drawing.Style
{
    public abstract class StencilPlateBank
    {
        public abstract List<string> GetAllName();

        public abstract List<string> GetAllComment();

        public abstract StencilPlate GetObject(string name);
    }
}
