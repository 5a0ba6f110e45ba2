/*
 * Planet data: template id, name, info picture id and environment id.
 */
namespace Mech.StaticData
{
    public class PlanetTemplate
    {
        public int TemplateId;

        public string Name;

        public int PlanetInfoPictureId;

        public int EnvironmentId;
    }
}
