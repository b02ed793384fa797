-- Herd-level scores (mobility, condition): AnimalManager.HerdEvent through DataAccess.SetFlockMobility and ListScores
CREATE TABLE [HerdScore] (
    [HerdScoreID] bigint IDENTITY(1,1) PRIMARY KEY,
    [InternalHerdID] bigint NOT NULL,
    [InternalUserID] bigint NULL,
    [FieldSize] bigint NULL,
    [NoOfAnimals] int NULL,
    [TypeOfScore] nvarchar(50) NULL,
    [PastureType] int NULL,
    [PastureLength] int NULL,
    [AnimalID] int NULL,
    [ScoreZero] int NULL,
    [ScoreOne] int NULL,
    [ScoreTwo] int NULL,
    [ScoreThree] int NULL,
    [ScoreFour] int NULL,
    [ScoreFive] int NULL,
    [DoneDate] datetime NOT NULL,
    [Notes] nvarchar(max) NULL,
    [SheepCategoryID] int NULL
)
GO

CREATE PROCEDURE AddHerdScore @herdId bigint, @userId bigint, @fieldId bigint, @noOfAnimals int, @TypeOfScore nvarchar(50),
    @pastureType int, @pastureLength int, @animalId int, @scoreZero int, @scoreOne int, @scoreTwo int, @scoreThree int,
    @scoreFour int, @scoreFive int, @doneDate datetime, @notes nvarchar(max)
AS
BEGIN
    INSERT INTO [HerdScore] ([InternalHerdID], [InternalUserID], [FieldSize], [NoOfAnimals], [TypeOfScore], [PastureType],
        [PastureLength], [AnimalID], [ScoreZero], [ScoreOne], [ScoreTwo], [ScoreThree], [ScoreFour], [ScoreFive], [DoneDate], [Notes])
    VALUES (@herdId, @userId, @fieldId, @noOfAnimals, @TypeOfScore, @pastureType, @pastureLength, @animalId, @scoreZero,
        @scoreOne, @scoreTwo, @scoreThree, @scoreFour, @scoreFive, @doneDate, @notes)
END
GO

CREATE PROCEDURE GetHerdScoreRecords @fromDate datetime, @toDate datetime, @herdID bigint, @scoreType nvarchar(50)
AS
BEGIN
    SELECT * FROM [HerdScore]
    WHERE [InternalHerdID] = @herdID AND [DoneDate] >= @fromDate AND [DoneDate] <= @toDate AND [TypeOfScore] = @scoreType
    ORDER BY [DoneDate]
END
GO

-- Herd-level (batch) treatments, e.g. a lame flock through the foot bath: AnimalManager.HerdTreatment through
-- DataAccess.SetBatchLameness and ListTreatments
CREATE TABLE [HerdTreatment] (
    [HerdTreatmentID] bigint IDENTITY(1,1) PRIMARY KEY,
    [InternalHerdID] bigint NOT NULL,
    [InternalUserID] bigint NULL,
    [NoOfAnimals] int NULL,
    [NoOfEwes] int NULL,
    [NoOfLambs] int NULL,
    [SheepCategoryID] int NULL,
    [DoneDate] datetime NOT NULL,
    [Notes] nvarchar(max) NULL,
    [LamenessCauseID] int NULL,
    [TreatmentTypeID] int NULL,
    [NewPasture] bit NULL
)
GO

CREATE PROCEDURE AddHerdTreatment @noOfAnimals int, @noOfEwes int, @noOfLambs int, @sheepCategoryID int, @internalUserID bigint,
    @internalHerdID bigint, @doneDate datetime, @notes nvarchar(max), @lamenessCauseID int, @treatmentTypeID int, @newPasture bit
AS
BEGIN
    INSERT INTO [HerdTreatment] ([InternalHerdID], [InternalUserID], [NoOfAnimals], [NoOfEwes], [NoOfLambs], [SheepCategoryID],
        [DoneDate], [Notes], [LamenessCauseID], [TreatmentTypeID], [NewPasture])
    VALUES (@internalHerdID, @internalUserID, @noOfAnimals, @noOfEwes, @noOfLambs, @sheepCategoryID, @doneDate, @notes,
        @lamenessCauseID, @treatmentTypeID, @newPasture)
END
GO

CREATE PROCEDURE GetHerdTreatmentRecords @fromDate datetime, @toDate datetime, @herdID bigint
AS
BEGIN
    SELECT * FROM [HerdTreatment]
    WHERE [InternalHerdID] = @herdID AND [DoneDate] >= @fromDate AND [DoneDate] <= @toDate
    ORDER BY [DoneDate]
END
GO
