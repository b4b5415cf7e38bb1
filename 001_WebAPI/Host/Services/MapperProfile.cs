/*
 * AutoMapper profile for customer DTOs. Registration data maps to ApplicationUser, with
 * CreationDate set to the UTC time of mapping. Users map to read DTOs, and login data maps to
 * CustomerReadDTO.
 */
using AutoMapper;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.DTOs.Customer;

namespace Diligent.WebAPI.Host.Services;

public class MapperProfile : Profile
{
    public MapperProfile()
    {
        CreateMap<RegisterDTO, ApplicationUser>()
            .ForMember(user => user.CreationDate, options => options.MapFrom(_ => DateTime.UtcNow));
        CreateMap<ApplicationUser, CustomerReadRegisterDTO>();
        CreateMap<LoginDTO, CustomerReadDTO>();
    }
}
