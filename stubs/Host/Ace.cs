// Stand-in for the host's configuration (Ace) services: the models and service interfaces the
// library uses, and one in-memory implementation over lists that the host (the example) or a
// test fills.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.Intrusion.Ace.Integration.Models;

namespace Ixdalin.Intrusion.Ace.Integration.Models
{
    public class AcePanelArea
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string PanelId { get; set; }

        public int ExternId { get; set; }
    }

    public class AcePanelPoint
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string PanelId { get; set; }

        public int ExternId { get; set; }

        public string AreaId { get; set; }
    }

    /// <summary>
    /// A panel user and the person behind it.
    /// </summary>
    public class AcePanelUser
    {
        public string PanelId { get; set; }

        public string UserName { get; set; }

        public string PersonId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PersonNo { get; set; }

        public string PersonDivisionId { get; set; }
    }
}

namespace Ixdalin.Intrusion.Ace.Integration.Services
{
    public interface IAcePanelAreaService
    {
        /// <summary>
        /// The areas of a panel; skip and take page the list when given.
        /// </summary>
        Task<IEnumerable<AcePanelArea>> GetAllAsync(string panelId, int? skip, int? take);

        Task<AcePanelArea> GetByIdAsync(string areaId);
    }

    public interface IAcePanelPointService
    {
        /// <summary>
        /// The points, of one area and/or one panel where given.
        /// </summary>
        Task<IEnumerable<AcePanelPoint>> GetAllAsync(string areaId = null, string panelId = null);

        Task<AcePanelPoint> GetAsync(string pointId);
    }

    public interface IAcePanelUserService
    {
        Task<AcePanelUser> GetByUsernameAsync(string panelId, string userName);
    }

    /// <summary>
    /// The three Ace services over in-memory lists.
    /// </summary>
    public sealed class InMemoryAceService : IAcePanelAreaService, IAcePanelPointService, IAcePanelUserService
    {
        public List<AcePanelArea> Areas { get; } = new List<AcePanelArea>();

        public List<AcePanelPoint> Points { get; } = new List<AcePanelPoint>();

        public List<AcePanelUser> Users { get; } = new List<AcePanelUser>();

        public Task<IEnumerable<AcePanelArea>> GetAllAsync(string panelId, int? skip, int? take)
        {
            var areas = Areas.Where(x => x.PanelId == panelId).Skip(skip ?? 0).Take(take ?? int.MaxValue);
            return Task.FromResult<IEnumerable<AcePanelArea>>(areas.ToList());
        }

        public Task<AcePanelArea> GetByIdAsync(string areaId)
        {
            return Task.FromResult(Areas.FirstOrDefault(x => x.Id == areaId));
        }

        public Task<IEnumerable<AcePanelPoint>> GetAllAsync(string areaId = null, string panelId = null)
        {
            var points = Points.Where(x => (areaId == null || x.AreaId == areaId) && (panelId == null || x.PanelId == panelId));
            return Task.FromResult<IEnumerable<AcePanelPoint>>(points.ToList());
        }

        public Task<AcePanelPoint> GetAsync(string pointId)
        {
            return Task.FromResult(Points.FirstOrDefault(x => x.Id == pointId));
        }

        public Task<AcePanelUser> GetByUsernameAsync(string panelId, string userName)
        {
            return Task.FromResult(Users.FirstOrDefault(x => x.PanelId == panelId && x.UserName == userName));
        }
    }
}
