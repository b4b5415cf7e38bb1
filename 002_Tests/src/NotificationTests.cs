/*
 * Exercises the notification command handlers against a mocked ICustomerService. Each test stubs
 * GetCustomerById to return either null or a customer with notifications for rooms "1" (Count 1)
 * and "2" (Count 2), builds a DeleteNotificationCommand or AddNotificationCommand from a DTO, and
 * calls Handle directly. The delete handler is expected to throw NotFoundException when the
 * customer or the room's notification is missing, and otherwise to pass both to
 * DeleteNotification. The add handler is expected to throw NotFoundException for a missing
 * receiver, and otherwise to create or increment the room's notification before calling
 * AddNotification with the customer.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.DTOs.Notification;
using Diligent.WebAPI.Host.Exceptions;
using Diligent.WebAPI.Host.Mediator.Notifications.Commands;
using Diligent.WebAPI.Host.Mediator.Notifications.Handlers;
using Moq;
using NUnit.Framework;

namespace Tests
{
    [TestFixture]
    public class NotificationTests
    {
        /// <summary>
        /// Setup makes a new mock for each test, so the GetCustomerById stubs and Verify calls of
        /// one test never see another test's setups or invocations.
        /// </summary>
        private Mock<ICustomerService> _customerServiceMock;

        #region MethodTests

        [SetUp]
        public void Setup()
        {
            _customerServiceMock = new Mock<ICustomerService>();
        }
        
        [Test]
        public async Task DeleteNotification_CustomerIsNull_ThrowNotFoundException()
        {
            // Arrange
            _customerServiceMock.Setup(x => x.GetCustomerById(It.IsAny<string>()))
                .ReturnsAsync((Customer) null);

            // Because the stub uses It.IsAny<string>, the UserId value here does not matter; the
            // null customer alone should trigger the exception.
            var deleteNotificationCommand = new DeleteNotificationCommand(new NotificationDeleteDTO{ UserId = "1", RoomId = "1"});
            // Handle is wrapped in an async lambda so NUnit can await it and inspect what it
            // throws. TypeOf demands exactly NotFoundException, not a derived type.
            var deleteNotificationHandler = new DeleteNotificationHandler(_customerServiceMock.Object);
            
            // Act & Assert
            Assert.That(async () => await deleteNotificationHandler.Handle(deleteNotificationCommand, default(CancellationToken)),
                Throws.Exception.TypeOf<NotFoundException>());
        }
        
        [Test]
        public async Task DeleteNotification_UserNotificationIsNull_ThrowNotFoundException()
        {
            // Arrange

            _customerServiceMock.Setup(x => x.GetCustomerById(It.IsAny<string>()))
                .ReturnsAsync(new Customer
            {
                FirstName = "John",
                LastName = "Doe",
                Notifications = new List<Notification>
                {
                    new()
                    {
                        // Only RoomId and Count are set, because the handlers are expected to
                        // match notifications by RoomId alone.
                        RoomId = "1",
                        Count = 1
                    },
                    new()
                    {
                        RoomId = "2",
                        Count = 2
                    },
                }
            });

            // Room "3" matches neither stubbed notification, so the customer is found but looking
            // up its notification by RoomId fails.
            var deleteNotificationCommand = new DeleteNotificationCommand(new NotificationDeleteDTO{ UserId = "1", RoomId = "3"});
            var deleteNotificationHandler = new DeleteNotificationHandler(_customerServiceMock.Object);
            
            // Act & Assert
            Assert.That(async () => await deleteNotificationHandler.Handle(deleteNotificationCommand, default(CancellationToken)),
                Throws.Exception.TypeOf<NotFoundException>());
        }
        
        [Test]
        public async Task DeleteNotification_UserNotificationIsNotNull_CallsMethod()
        {
            // Arrange
            var customer = new Customer
            {
                FirstName = "John",
                LastName = "Doe",
                Notifications = new List<Notification>
                {
                    new()
                    {
                        RoomId = "1",
                        Count = 1
                    },
                    new()
                    {
                        RoomId = "2",
                        Count = 2
                    },
                }
            };
            
            _customerServiceMock.Setup(x => x.GetCustomerById(It.IsAny<string>()))
                .ReturnsAsync(customer);

            // Room "2" selects the second notification, at index 1. The Verify below expects that
            // notification to be passed together with the same customer instance.
            var deleteNotificationCommand = new DeleteNotificationCommand(new NotificationDeleteDTO{ UserId = "1", RoomId = "2"});
            var deleteNotificationHandler = new DeleteNotificationHandler(_customerServiceMock.Object);
            
            // Act
            await deleteNotificationHandler.Handle(deleteNotificationCommand, default(CancellationToken));
            
            
            // Assert
            _customerServiceMock.Verify(mock => mock.DeleteNotification(customer, customer.Notifications[1]));
        }
        
        [Test]
        public async Task AddNotification_ReceiverIsNull_ThrowsNotFoundException()
        {
            // Arrange
            _customerServiceMock.Setup(x => x.GetCustomerById(It.IsAny<string>()))
                .ReturnsAsync((Customer) null);

            // Even for an add, a missing receiver is expected to raise NotFoundException before
            // any notification is created.
            var command = new AddNotificationCommand(new NotificationSaveDTO { ReceiverId = "1", RoomId = "1" });
            AddNotificationHandler handler = new AddNotificationHandler(_customerServiceMock.Object);

            // Act & Assert
            Assert.That(async () => await handler.Handle(command, default(CancellationToken)),
                Throws.Exception.TypeOf<NotFoundException>());
        }

        [Test]
        public async Task AddNotification_NotificationIsNull_ThrowsNotFoundException()
        {
            // Arrange
            var customer = new Customer
            {
                FirstName = "John",
                LastName = "Doe",
                Notifications = new List<Notification>
                {
                    new()
                    {
                        RoomId = "1",
                        Count = 1
                    },
                    new()
                    {
                        RoomId = "2",
                        Count = 2
                    },
                }
            };

            _customerServiceMock.Setup(x => x.GetCustomerById(It.IsAny<string>()))
                .ReturnsAsync(customer);

            // No notification exists for room "3", so the handler is expected to append a new one
            // starting at Count 1 instead of throwing.
            var command = new AddNotificationCommand(new NotificationSaveDTO { ReceiverId = "1", RoomId = "3" });
            var handler = new AddNotificationHandler(_customerServiceMock.Object);

            // Act 
            await handler.Handle(command, default(CancellationToken));
            
            // Assert
            _customerServiceMock.Verify(mock => mock.AddNotification(customer));
            // Single also fails the test if the handler added room "3" more than once.
            Assert.That(customer.Notifications.Single(n => n.RoomId == "3").Count, Is.EqualTo(1));
        }

        [Test]
        public async Task AddNotification_NotificationIsNotNull_ThrowsNotFoundException()
        {
            // Arrange
            var customer = new Customer
            {
                FirstName = "John",
                LastName = "Doe",
                Notifications = new List<Notification>
                {
                    new()
                    {
                        RoomId = "1",
                        Count = 1
                    },
                    new()
                    {
                        RoomId = "2",
                        Count = 2
                    },
                }
            };

            _customerServiceMock.Setup(x => x.GetCustomerById(It.IsAny<string>()))
                .ReturnsAsync(customer);

            // Room "2" already has Count 2, so one more notification should raise it in place to
            // 3.
            var command = new AddNotificationCommand(new NotificationSaveDTO { ReceiverId = "1", RoomId = "2" });
            AddNotificationHandler handler = new AddNotificationHandler(_customerServiceMock.Object);

            // Act 
            await handler.Handle(command, default(CancellationToken));
            
            // Assert
            _customerServiceMock.Verify(mock => mock.AddNotification(customer));
            // The test checks the customer object itself, because the handler is expected to
            // change the instance the mock returned before passing it to AddNotification.
            Assert.That(customer.Notifications[1].Count, Is.EqualTo(3));
        }

        #endregion
    }
}
