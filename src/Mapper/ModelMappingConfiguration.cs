/*
 * Defines two-way AutoMapper maps between Menus and MenuModel; the assembly scan in
 * AutoMapperConfig picks this profile up.
 */
using AutoMapper;
using Web.Framework.Common.Domain.Schema;
using Web.Framework.Common.Models;

namespace Web.Framework.Common.Infrastructure.Mapper
{
    public class ModelMappingConfiguration : Profile
    {
        public ModelMappingConfiguration()
        {
            CreateMap<Menus, MenuModel>();
            CreateMap<MenuModel, Menus>();
        }
    }
}
