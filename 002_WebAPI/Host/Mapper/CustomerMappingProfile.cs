/*
 * AutoMapper maps for customers: the registration DTO to Customer, and Customer to the read DTO
 * with Roles skipped, because the handlers fill roles from Identity.
 */
using AutoMapper;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.DTOs.Customer;

namespace Diligent.WebAPI.Host.Mapper;

public class CustomerMappingProfile : Profile
{
    public CustomerMappingProfile()
    {
        CreateMap<CustomerCreateDTO, Customer>();
        CreateMap<Customer, CustomerReadDTO>()
            .ForMember(dto => dto.Roles, options => options.Ignore());
    }
}
